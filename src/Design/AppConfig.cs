namespace OverLibWrapper.Design
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Web;
    using System.Xml;

    /// <summary>
    /// Provides methods to get config file values.
    /// </summary>
    public class AppConfig : AppSettingsReader
    {
        /// <summary>
        /// Where app config is stored. 
        /// </summary>
        private ConfigFileType _configType;

        /// <summary>
        /// The requested config file.
        /// </summary>
        private string _docName = string.Empty;

        /// <summary>
        /// Represents each config value.
        /// </summary>
        private XmlNode node = null;

        /// <summary>
        /// Whether to automatically retrieve the right config file.
        /// </summary>
        private bool _findConfig = false;

        /// <summary>
        /// Initializes a new instance of the AppConfig class.
        /// </summary>
        /// <param name="configFileType">Type of app config file.</param>
        public AppConfig(ConfigFileType configFileType)
        {
            this.ConfigType = configFileType;
            this._findConfig = true;
        }

        /// <summary>
        /// Initializes a new instance of the AppConfig class.
        /// </summary>
        /// <param name="configFileType">Type of app config file.</param>
        /// <param name="configLocation">The file location.</param>
        public AppConfig(ConfigFileType configFileType, string configLocation)
            : this(configFileType)
        {
            // A fixed path turns off the lookup done in LoadConfigDoc.
            this._findConfig = false;
            this._docName = configLocation;
        }

        /// <summary>
        /// Gets or sets the type of config file.
        /// </summary>
        public ConfigFileType ConfigType
        {
            get
            {
                return this._configType;
            }

            set
            {
               this._configType = value;
            }
        }         

        /// <summary>
        /// Gets the name of the loaded config file.
        /// </summary>
        public string ConfigDocName
        {
            get { return this._docName; }
        }

        /// <summary>
        /// Sets the value of a config key.
        /// </summary>
        /// <param name="key">The key name.</param>
        /// <param name="value">The new value.</param>
        /// <returns>True if created, false otherwise.</returns>
        public bool SetValue(string key, string value)
        {
            return this.SetValue(key, value, string.Empty);
        }

        /// <summary>
        /// Sets the value of a config key.
        /// </summary>
        /// <param name="key">The key name.</param>
        /// <param name="value">The new value.</param>
        /// <param name="comment">The comment associated with the key.</param>
        /// <returns>True if created, false otherwise.</returns>
        public bool SetValue(string key, string value, string comment)
        {
            // Each call reloads the file and rewrites the whole document. A missing appSettings
            // throws, while any later failure returns false.
            XmlDocument cfgDoc = new XmlDocument();
            this.LoadConfigDoc(cfgDoc);

            // retrieve appSettings node
            this.node = cfgDoc.SelectSingleNode("//appSettings");

            if (this.node == null)
            {
                throw new InvalidOperationException("appSettings section not found");
            }

            // The key is pasted into a single-quoted XPath literal, so a key holding an apostrophe
            // breaks the query. The search stays inside appSettings.
            try
            {
                // select the 'add' element that contains the key
                XmlElement elem = (XmlElement)this.node.SelectSingleNode("add[@key='" + key + "']");

                if (elem != null)
                {
                    // if it exists, set the value
                    elem.SetAttribute("value", value);
                }
                else
                {
                    // if the key doesn't exist, create it
                    XmlElement newElem = cfgDoc.CreateElement("add");
                    newElem.SetAttribute("key", key);
                    newElem.SetAttribute("value", value);
                    this.node.AppendChild(newElem);
                    // A comment is added only with a new key, just before it. Updating a key
                    // leaves existing comments alone.
                    if (comment.Trim().Length != 0)
                    {
                        XmlComment newComment = cfgDoc.CreateComment(comment);
                        this.node.InsertBefore(newComment, newElem);
                    }
                }

                // save it to disk
                this.SaveConfigDoc(cfgDoc, this._docName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks whether a key exists in the config file.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>True if the key exists, false otherwise.</returns>
        public bool HasValue(string key)
        {
            // Unlike the other readers, this creates and saves a missing appSettings, so a lookup
            // can change the file.
            XmlDocument cfgDoc = new XmlDocument();
			
            this.LoadConfigDoc(cfgDoc);

            // retrieve appSettings node
            this.node = cfgDoc.SelectSingleNode("//appSettings");

            if (this.node == null)
            {
                // The returned node belongs to the document InsertWebConfigNode loaded and saved,
                // so the search below runs in that document.
                this.node = this.InsertWebConfigNode("appSettings");
            }

            // select the 'add' element that contains the key
            XmlElement elem = (XmlElement)this.node.SelectSingleNode("add[@key='" + key + "']");

            if (elem != null)
            {
                // it exists
                return true;
            }

            // doesn't exist 
            return false;
        }

        /// <summary>
        /// Gets the value from a config file.
        /// </summary>
        /// <param name="key">The requested key.</param>
        /// <returns>The config value.</returns>
        public string GetValue(string key)
        {
            // A missing key and a key with an empty value both return an empty string.
            XmlDocument cfgDoc = new XmlDocument();
            this.LoadConfigDoc(cfgDoc);

            // retrieve appSettings node
            this.node = cfgDoc.SelectSingleNode("//appSettings");

            if (this.node == null)
            {
                throw new InvalidOperationException("appSettings section not found");
            }
            
            // select the 'add' element that contains the key
            XmlElement elem = (XmlElement)this.node.SelectSingleNode("add[@key='" + key + "']");

            if (elem != null)
            {
                // if found, return value
                return elem.GetAttribute("value");
            }

            return string.Empty;
        }

        /// <summary>
        /// Saves whatever modifications have been made to the document.
        /// </summary>
        /// <param name="cfgDoc">Config document subject.</param>
        /// <param name="cfgDocPath">The config file location.</param>
        private void SaveConfigDoc(XmlDocument cfgDoc, string cfgDocPath)
        {
            // write the output to disk using an XMLTextWriter
            // to preserve formatting of the config file better than
            // simply using the XmlDocument's Save method
            try
            {
                // A null encoding writes UTF-8. The file is overwritten in place with indented
                // formatting.
                XmlTextWriter writer = new XmlTextWriter(cfgDocPath, null);
                writer.Formatting = Formatting.Indented;
                cfgDoc.WriteTo(writer);
                writer.Flush();
                writer.Close();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the specified element from the config file.
        /// </summary>
        /// <param name="elementKey">The name of the element to remove.</param>
        /// <returns>True if removed, false otherwise.</returns>
        public bool RemoveElement(string elementKey)
        {
            try
            {
                XmlDocument cfgDoc = new XmlDocument();
                this.LoadConfigDoc(cfgDoc);

                // retrieve appSettings node
                this.node = cfgDoc.SelectSingleNode("//appSettings");

                if (this.node == null)
                {
                    throw new InvalidOperationException("appSettings section not found");
                }

                // A missing key makes RemoveChild throw, and the method then returns false.
                this.node.RemoveChild(this.node.SelectSingleNode("add[@key='" + elementKey + "']"));

                // save it to disk
                SaveConfigDoc(cfgDoc, this._docName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks to see if a node exists.
        /// </summary>
        /// <param name="nodeName">The name of the node.</param>
        /// <returns>True if it exists, false otherwise.</returns>
        private bool CheckWebConfigNodeExists(string nodeName)
        {
            XmlDocument cfgDoc = new XmlDocument();
            this.LoadConfigDoc(cfgDoc);
            if (this.ConfigType != ConfigFileType.WebConfig)
            {
                throw new ArgumentException("Document config type is incorrect", "ConfigType");
            }

            XmlNode foundNode = cfgDoc.SelectSingleNode("//" + nodeName);
            if (foundNode == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Inserts a node above the system.web node.
        /// </summary>
        /// <param name="nodeName">The name of the node to insert.</param>
        /// <returns>A node.</returns>
        private XmlNode InsertWebConfigNode(string nodeName)
        {
            // Needs a configuration element. system.web, if present, must be its direct child; if
            // it is absent, the new node goes at the end of configuration. The file is saved at
            // once.
            XmlDocument cfgDoc = new XmlDocument();
            this.LoadConfigDoc(cfgDoc);

            // get configuration node
            XmlNode configNode = cfgDoc.SelectSingleNode("//configuration");

            // get system.web node
            XmlNode systemWebNode = cfgDoc.SelectSingleNode("//system.web");

            // create the new node
            XmlNode aNode = cfgDoc.CreateNode(XmlNodeType.Element, nodeName, string.Empty);

            // add it above the system.web node
            configNode.InsertBefore(aNode, systemWebNode);

            // save it to disk
            this.SaveConfigDoc(cfgDoc, this._docName);

            return aNode;
        }

        /// <summary>
        /// Loads the requested application config doc.
        /// </summary>
        /// <param name="cfgDoc">The file to load.</param>
        /// <returns>The config document.</returns>
        private XmlDocument LoadConfigDoc(XmlDocument cfgDoc)
        {
            // With lookup on, the name is worked out on every load. It is the entry assembly's
            // name plus .exe.config in the entry assembly's folder, or web.config mapped through
            // the current HTTP request, which fails outside a request.
            if (this._findConfig)
            {
                if (this.ConfigType == ConfigFileType.AppConfig)
                {
                    this._docName = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Assembly.GetEntryAssembly().GetName().Name);
                    this._docName += ".exe.config";
                }
                else
                {
                    this._docName = HttpContext.Current.Server.MapPath("web.config");
                }
            }

            // Stops Load from fetching external DTDs or entities.
            cfgDoc.XmlResolver = null;
            // A missing or malformed file throws here, outside any try block in SetValue, HasValue
            // and GetValue.
            cfgDoc.Load(this._docName);
            return cfgDoc;
        }
    }
}
