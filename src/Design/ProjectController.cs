/*
 * Copies script files embedded in the designer's assembly into the active web project and records
 * their folder in the project's web.config. The ControlDesigner supplies both the assembly,
 * through its type, and the design-time site that the Visual Studio DTE object comes from.
 * InsertFilesIntoProject drives the flow: it lists matching manifest resources, writes each one to
 * disk under the project folder, adds it to the project, then writes an appSettings key through
 * AppConfig. Every project or path lookup starts again from the DTE.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Collections;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using EnvDTE;
using OverLibWrapper;

namespace OverLibWrapper.Design
{
	public class ProjectController
	{
		private ControlDesigner _owner = null;
		public ProjectController(ControlDesigner owner)
		{
			this._owner = owner;
		}

		#region Project Related Methods
		/// <summary>
		/// filetype is used as given in the target file name, so it needs its leading dot there, as
		/// in ".js".
		/// </summary>
		public bool InsertFilesIntoProject(string directory, string filetype, string key, string value, string comment)
		{
			ArrayList rscfilenames = GetResourceFileNames(filetype);
			string currentProjectString = GetCurrentWebProjectPath();
			currentProjectString = currentProjectString + "\\" + directory;
			
			foreach(object o in rscfilenames)
			{
				string resourceName = o as string;
				StreamReader reader = GetResourceReader(resourceName);
				string textData = reader.ReadToEnd();
				reader.Close();

				// "A.Scripts.overlib.js" splits into four parts; the second to last, "overlib",
				// plus filetype gives "overlib.js".
				string[] fileNames = resourceName.Split('.');
				int filePosition = (fileNames.Length - 2);

				if(!Directory.Exists(currentProjectString))
					Directory.CreateDirectory(currentProjectString);
				string targetFile = currentProjectString + "\\" + fileNames[filePosition] + filetype;
				// false makes the writer overwrite any existing file of that name.
				StreamWriter writer = new StreamWriter(targetFile, false);
				writer.Write(textData);
				writer.Close();
				AddFileToProject(targetFile, directory);
			}
			WriteWebConfigKey(directory, key, comment);
			return true;
		}

		public bool CheckFilesExist(string directory, string extention)
		{
			string currentProjectString = GetCurrentWebProjectPath();
			currentProjectString += ("\\" + directory);
			bool exists = true;

			// "js" becomes ".js"; ".js" stays as it is.
			if(extention.IndexOf(".", 0) != 0)
				extention = "." + extention;

			ArrayList rscfilenames = GetResourceFileNames(".js");
			if(Directory.Exists(currentProjectString))
			{
				foreach(string s in rscfilenames)
				{
					string[] fileNames = s.Split('.');
					string extName = fileNames[fileNames.Length - 2];
					// Any missing file makes the result false; a missing folder also gives false.
					if(!File.Exists(currentProjectString + "\\" + extName + extention))
						exists = false;

				}
			}
			else
				exists = false;
			return exists;
		}

		protected ArrayList GetResourceFileNames(string extention)
		{
			ArrayList rscArray = new ArrayList();
			string[] resourceNames = _owner.GetType().Assembly.GetManifestResourceNames();
			if(extention.IndexOf(".", 0) != 0)
				extention = "." + extention;

			foreach(string s in resourceNames)
			{
				// Compares the last three characters of each resource name, so a three-character
				// extension such as ".js" can match.
				if(s.Substring(s.Length - 3, 3).Trim().ToLower() == extention)
					rscArray.Add(s);
			}
			return rscArray;
		}

		private StreamReader GetResourceReader(string filename)
		{
			Stream stream = _owner.GetType().Assembly.GetManifestResourceStream(filename);
			StreamReader reader = new StreamReader(stream);
			return reader;
		}

		/// <summary>
		/// Takes the DTE from the designer component's site and requires exactly one active
		/// solution project. Any failure comes back as a FileLoadException with the inner message
		/// appended.
		/// </summary>
		public EnvDTE.Project GetCurrentWebProject()
		{
			EnvDTE.DTE applicationObject = null;

			try
			{
				applicationObject = (EnvDTE.DTE)_owner.Component.Site.GetService(typeof(EnvDTE.DTE));
				Array projects = (Array)applicationObject.ActiveSolutionProjects;
				if(projects.Length == 0 || projects.Length > 1)
					throw new ArgumentException("Exactly one project must be active");

				EnvDTE.Project proj = (EnvDTE.Project)projects.GetValue(0);
				return proj;
             }
			catch(Exception ex)
			{
				throw new FileLoadException("Couldn't load the proper files" + ex.Message);
			}
		}

		/// <summary>
		/// Returns the folder of the project file; the project must contain an item named
		/// web.config, compared without case.
		/// </summary>
		public string GetCurrentWebProjectPath()
		{
			EnvDTE.Project proj = GetCurrentWebProject();
			FileInfo configFile = null;
			foreach(EnvDTE.ProjectItem prjItem in proj.ProjectItems) 
			{
				if (string.Compare(prjItem.Name, "web.config", true) == 0) 
				{
					configFile = new FileInfo(proj.FullName);
					break;
				}
			}
			return configFile.DirectoryName;
		}

		private void AddFileToProject(string filename, string toDirectory)
		{
			try
			{
				EnvDTE.Project project = GetCurrentWebProject();
				EnvDTE.ProjectItem ctlProjItem = null;

				// Only top-level project items are searched for the folder, compared by name
				// without case.
				foreach(EnvDTE.ProjectItem item in project.ProjectItems)
				{
					if(string.Compare(item.Name, toDirectory, true) == 0)
					{
						ctlProjItem = item;
						break;
					}
				}
				if(ctlProjItem == null)
				{
					// An existing folder on disk is added with its contents; otherwise a new
					// physical folder is created in the project.
					if(Directory.Exists(GetCurrentWebProjectPath() + "\\" + toDirectory))
						ctlProjItem = project.ProjectItems.AddFromDirectory(GetCurrentWebProjectPath() + "\\" + toDirectory);
					else
						ctlProjItem = project.ProjectItems.AddFolder(toDirectory, EnvDTE.Constants.vsProjectItemKindPhysicalFolder);
				}
				ctlProjItem.ProjectItems.AddFromFile(filename);
			}
			catch(Exception ex)
			{
				throw new FileLoadException("Couldn't load the proper files" + ex.Message);	
			}
		}

		public void WriteWebConfigKey(string directory, string key, string comment)
		{
			try
			{
				string configPath = GetCurrentWebProjectPath() + "\\web.config";
				FileInfo configFile = new FileInfo(configPath);
				if(configFile == null)
					new FileNotFoundException("The web.config file could not be found", "web.config");
				if(!CheckKeyExists(configPath, key))
				{
					// A project folder "C:\Web\Site" with directory "scripts" gives the value
					// "/Site/scripts".
					string dir = configFile.Directory.FullName;
					dir = dir.Substring(dir.LastIndexOf("\\") + 1);
					dir = "/" + dir + "/" + directory;
					AddFileLocationKey(key, dir, configPath, comment);
				}
			}
			catch(Exception ex)
			{
				throw new ArgumentException("There was an error writing the key to the web.config file;" + ex.Message, "ex");
			}
		}

		public bool CheckKeyExists(string key)
		{
			string configPath = GetCurrentWebProjectPath() + "\\web.config";
			return CheckKeyExists(configPath, key);
		}

		/// <summary>
		/// HasValue adds an appSettings element before system.web and saves the file when the
		/// section is missing, so this check can write web.config.
		/// </summary>
		private bool CheckKeyExists(string filename, string key)
		{
			AppConfig appConfig = new AppConfig(ConfigFileType.WebConfig, filename);
			return appConfig.HasValue(key);
		}

		private void AddFileLocationKey(string key, string location, string filename, string comment)
		{
			AppConfig appConfig = new AppConfig(ConfigFileType.WebConfig, filename);

			// An existing key makes this throw rather than overwrite the key.
			if(appConfig.HasValue(key))
				throw new ArgumentException("The " + filename + " library key already exists in this project. Check to make sure that " +
					"ifif you previously deleted a OverlibPageControl and decided to try it again, you must delete the key and " +
					"reconfigure it");
			else
				appConfig.SetValue(key, location, comment);
		}

		/// <summary>
		/// Returns an empty string when the key is absent; GetValue throws if web.config has no
		/// appSettings section.
		/// </summary>
		public string GetLocationKey(string key)
		{
			string configPath = GetCurrentWebProjectPath() + "\\web.config";
			AppConfig appConfig = new AppConfig(ConfigFileType.WebConfig, configPath);
			return appConfig.GetValue(key);
		}

		#endregion
	}
}
