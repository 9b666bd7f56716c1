/*
 * Names the two kinds of configuration file, web and application.
 */
namespace OverLibWrapper.Design
{
	public enum ConfigFileType 
	{
		WebConfig,
		AppConfig
	};
}
