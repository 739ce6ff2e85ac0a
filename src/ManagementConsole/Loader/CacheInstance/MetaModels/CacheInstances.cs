using System;
using System.IO;
using System.Xml.Serialization;

namespace ManagementConsole.Loader.CacheInstance.MetaModels
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.0.0.25846")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.example/platform/metamodel")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://schemas.example/platform/metamodel", IsNullable = false)]
    public class CacheInstancesGenerated
    {

        private System.Collections.Generic.List<CacheInstancesCacheInstance> cacheInstanceField;

        [System.Xml.Serialization.XmlElementAttribute("CacheInstance")]
        public virtual System.Collections.Generic.List<CacheInstancesCacheInstance> CacheInstance
        {
            get
            {
                return this.cacheInstanceField;
            }
            set
            {
                this.cacheInstanceField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.example/platform/metamodel")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.0.0.25846")]
    public class CacheInstancesCacheInstance
        : CacheInstancesCacheInstanceGenerated
    {

    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.example/platform/metamodel")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.0.0.25846")]
    public class CacheInstancesCacheInstanceGenerated
    {

        private System.Collections.Generic.List<CacheInstancesCacheInstanceApplication> applicationField;

        private string fullNameField;

        private string friendlyNameField;

        [System.Xml.Serialization.XmlElementAttribute("Application")]
        public virtual System.Collections.Generic.List<CacheInstancesCacheInstanceApplication> Application
        {
            get
            {
                return this.applicationField;
            }
            set
            {
                this.applicationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public virtual string FullName
        {
            get
            {
                return this.fullNameField;
            }
            set
            {
                this.fullNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public virtual string FriendlyName
        {
            get
            {
                return this.friendlyNameField;
            }
            set
            {
                this.friendlyNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.0.0.25846")]
    [SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.example/platform/metamodel")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://schemas.example/platform/metamodel", IsNullable = false)]
    public class CacheInstances
        : CacheInstancesGenerated
    {
        public static CacheInstances Deserialize(string filePath)
        {
            CacheInstances obj = null;

            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CacheInstances));
                obj = (CacheInstances)serializer.Deserialize(stream);
            }

            return obj;
        }
    }
}
