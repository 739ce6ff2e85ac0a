// Stand-in for the maker's helper libraries: only the members that the loader calls.
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Services.Contracts.Configuration;

namespace Fenlalio.CommonLibrary.Helpers
{
    public static class XmlHelper
    {
        /// <summary>
        /// Loads &lt;fileName&gt;.xml from the program's folder and returns the node elements under
        /// its root, both matched by local name so that a default namespace does not hide them.
        /// </summary>
        public static XmlNodeList LoadXmlNodeListFromCurrentExecutableDir(string fileName, string rootName, string nodeName)
        {
            var document = new XmlDocument();
            document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName + ".xml"));
            return document.SelectNodes(string.Format("/*[local-name()='{0}']/*[local-name()='{1}']", rootName, nodeName));
        }
    }

    public class LogHelper
    {
        public static readonly LogHelper Instance = new LogHelper();

        public void Error(Exception exception)
        {
            Console.Error.WriteLine("{0:u} ERROR {1}", DateTime.UtcNow, exception.Message);
        }
    }
}

namespace Fenlalio.CommonLibrary.Common
{
    /// <summary>
    /// The identity that service calls are made with, read from the program's app settings.
    /// </summary>
    public static class CommonSettings
    {
        public static string SystemUserCode
        {
            get { return ConfigurationManager.AppSettings["SystemUserCode"]; }
        }

        public static string SystemCompanyCode
        {
            get { return ConfigurationManager.AppSettings["SystemCompanyCode"]; }
        }

        public static string ApplicationName
        {
            get { return ConfigurationManager.AppSettings["ApplicationName"]; }
        }
    }
}

namespace Fenlalio.CommonLibrary.SOA
{
    public static class SOAAdapter
    {
        public static CustomList<long> Transform(AggregationListDataContract aggregationList)
        {
            return new CustomList<long>(aggregationList.NewAggregationIds);
        }
    }
}

namespace Fenlalio.ManagementConsole.Entities.DataBaseManager.Database
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and of each inner one, then the stack trace.
        /// </summary>
        public static string GetAllMessagesAndStackTrace(this Exception exception)
        {
            var text = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                text.AppendLine(current.GetType().FullName + ": " + current.Message);
            }
            return text.Append(exception.StackTrace).ToString();
        }
    }
}
