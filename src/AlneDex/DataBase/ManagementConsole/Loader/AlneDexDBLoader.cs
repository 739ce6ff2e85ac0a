/*
 * Seeds and synchronises management-console data from XML files found beside the executable.
 * Static loading runs the full sync with node configurations and then saves event reports, while
 * evolutive loading runs the sync without node configurations. The sync reads deployed
 * applications and cache instances from local XML and then visits each common-services URL. At
 * each one it compares the local sets with what the server holds, creates what is missing, deletes
 * what is no longer listed, and rebuilds the links between cache instances and deployed
 * applications. The certificate validation callback is installed before any of these calls.
 */
using AlneDex.ManagementConsole.Entities.EventReporting;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Configuration;
using Fenlalio.CommonLibrary.Helpers;
using Fenlalio.CommonLibrary.Services.Contracts.Configuration;
using Fenlalio.CommonLibrary.SOA;
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Xml;

namespace AlneDex.DataBase.ManagementConsole.Loader
{
    /// <summary>
    /// Loader that fills the shared base loader hooks with XML-driven static and evolutive data
    /// loading.
    /// </summary>
    public class AlneDexDBLoader :AlneDexDBLoaderBase
    {
        #region public properties
        /// <summary>
        /// Node configuration list exposed with a public getter and setter.
        /// </summary>
        public EntityList<NodeConfiguration> NodesConfigurations { set; get; }

        #endregion
        #region Public Methods
        /// <summary>
        /// Installs certificate validation first so the service calls inside the sync use it, then
        /// runs the full sync including node configurations, then saves event reports.
        /// </summary>
        public override void LoadStaticData()
        {
            InitiateSSLTrust();
            EvolutiveOperations(false);
            LoadEventReports();
        }

        /// <summary>
        /// Loads no test data; the body is empty.
        /// </summary>
        public override void LoadTestData()
        {

        }

        /// <summary>
        /// Same sequence as static loading, but the sync skips node configurations and no event
        /// reports are saved.
        /// </summary>
        public override void LoadEvolutiveData()
        {
            InitiateSSLTrust();
            EvolutiveOperations(true);
        }

        /// <summary>
        /// Reads the EventReport elements from the EventReports XML file in the executable's
        /// directory.
        /// </summary>
        private XmlNodeList LoadEventReportsXmlFile()
        {
            return XmlHelper.LoadXmlNodeListFromCurrentExecutableDir("EventReports", "EventReports", "EventReport");
        }

        /// <summary>
        /// Turns each EventReport element into an entity and saves all of them in a single
        /// repository call.
        /// </summary>
        private void LoadEventReports()
        {
            var eventLogXmlNodeList = LoadEventReportsXmlFile();
            var eventReportsList = new EntityList<EventReport>();
            foreach (XmlNode node in eventLogXmlNodeList)
            {
                // Enum.Parse ignores case, so "error" and "Error" both match; an unknown type name
                // throws. Every report is stamped with the current UTC time rather than a time
                // taken from the file.
                var eventReport = new EventReport
                {
                    Message = node.Attributes["message"].InnerText,
                    Type = (EventTypeEnum)Enum.Parse(typeof(EventTypeEnum), node.Attributes["type"].InnerText, true),
                    SourceNodeUniqueId = node.Attributes["node"].InnerText,
                    Timestamp = DateTime.UtcNow,
                };
                eventReportsList.Add(eventReport);
            }
            EventReport.Repository.Save(eventReportsList);
        }

        /// <summary>
        /// Syncs one server at a time, in list order. The flag decides whether node configurations
        /// are pushed. Any exception is logged and rethrown, which stops the loop, so servers later
        /// in the list are not processed.
        /// </summary>
        private void EvolutiveOperations(bool isEvolutive)
        {
            // The local data is read once, before the loop, and reused for every server.
            var nodeConfigurations = LoadNodeConfigurations();
            var deployedApplicationInfos = LoadDeployedApplicationInfos();
            // Passes null because onlyCaches is true, so the method never reads the application
            // list.
            var cacheInstances = LoadCacheInstances(null, true);
            var loaderList = NodeConfigurationApplicationLoaderListXmlFile();
            // Target URLs are the commonServicesBaseUrl of each loader entry, followed by the
            // management console's own service URL from app settings.
            var serverUrlFinalList = new CustomList<string>();

            foreach (XmlNode item in loaderList)
            {
                serverUrlFinalList.Add(item.Attributes["commonServicesBaseUrl"].Value);
            }
            serverUrlFinalList.Add(ConfigurationManager.AppSettings["ManagemenConsoleCommonService"].ToString());

            foreach (var serverUrl in serverUrlFinalList)
            {
                try
                {
                    // Node configurations are pushed only on a static load.
                    if (!isEvolutive)
                    {
                        
                        ManagementConsoleLibrary.NodeConfigurationLoader.NodeConfigurationLoader.LoadNodeConfigurations(nodeConfigurations, serverUrl);
                    }
                    // Removes every cache-to-application link on this server first. The links are
                    // rebuilt near the end of this iteration, so each run replaces them rather
                    // than adding to them.
                    CacheInstanceLoader.DeleteAllCacheInstanceDeployedApplicationInfos(serverUrl);

                    var daisList = new CustomList<DeployedApplicationInfoDataContract>();
                    var daisToDelete = new CustomList<DeployedApplicationInfoDataContract>();
                    // Two applications count as the same when portal, cluster, node, URL and
                    // front-end flag all match.
                    var listExistingDai = DeployedApplicationInfoLoader.GetDeployedApplicationInfos(serverUrl);
                    foreach (var dai in deployedApplicationInfos)
                    {
                        var existingDai = listExistingDai.FirstOrDefault(x => x.PortalId == dai.PortalId &&
                            x.ClusterId == dai.ClusterId && x.NodeId == dai.NodeId &&
                            x.ApplicationUrl == dai.ApplicationUrl && x.IsFrontEndApplication == dai.IsFrontEndApplication);
                        // A new application is queued for creation. A matched server copy takes
                        // the local CacheInstanceApplication, so the link rebuild below sees the
                        // current grouping.
                        if (existingDai == null)
                        {
                            daisList.Add(dai);
                        }
                        else
                        {
                            existingDai.CacheInstanceApplication = dai.CacheInstanceApplication;
                        }
                    }
                    // Server applications with no local match are queued for deletion. Example:
                    // local {A, B} and server {B, C} give create [A] and delete [C].
                    foreach (var existingDai in listExistingDai)
                    {
                        if (!deployedApplicationInfos.Exists(x => x.PortalId == existingDai.PortalId &&
                            x.ClusterId == existingDai.ClusterId && x.NodeId == existingDai.NodeId &&
                            x.ApplicationUrl == existingDai.ApplicationUrl && x.IsFrontEndApplication == existingDai.IsFrontEndApplication))
                        {
                            daisToDelete.Add(existingDai);
                        }
                    }
                    // Appends what the create call returns, then drops the deleted items. After
                    // this, listExistingDai mirrors the server, and it feeds the link rebuild
                    // below.
                    listExistingDai.AddRange(DeployedApplicationInfoLoader.LoadDeployedApplicationInfos(daisList, serverUrl));
                    daisToDelete.ForEach(x => listExistingDai.Remove(x));
                    DeployedApplicationInfoLoader.DeleteDeployedApplicationInfo(daisToDelete, serverUrl);
                    var cachesList = new CustomList<CacheInstanceDataContract>();
                    var cachesToDelete = new CustomList<CacheInstanceDataContract>();
                    // Cache instances are matched on FriendlyName and FullName, and are created or
                    // deleted the same way as applications.
                    var listExistingCaches = CacheInstanceLoader.GetCacheInstances(serverUrl);
                    foreach (var ci in cacheInstances)
                    {
                        if (!listExistingCaches.Exists(x => x.FriendlyName == ci.FriendlyName && x.FullName == ci.FullName))
                        {
                            cachesList.Add(ci);
                        }
                    }
                    foreach (var ce in listExistingCaches)
                    {
                        if (!cacheInstances.Exists(x => x.FriendlyName == ce.FriendlyName && x.FullName == ce.FullName))
                        {
                            cachesToDelete.Add(ce);

                        }
                    }
                    listExistingCaches.AddRange(CacheInstanceLoader.LoadCacheInstances(cachesList, serverUrl));
                    cachesToDelete.ForEach(x => listExistingCaches.Remove(x));
                    CacheInstanceLoader.DeleteCacheInstances(cachesToDelete, serverUrl);

                    // Builds each cache's application Id list from listExistingDai, so the Ids are
                    // those of the server's records for this URL.
                    var cachesInsert = LoadCacheInstances(listExistingDai, false);
                    foreach (var ci in cachesInsert)
                    {
                        // Links are inserted only for caches that exist on the server, using the
                        // server record's Id.
                        var existingCacheInstance = listExistingCaches.Find(x => x.FriendlyName == ci.FriendlyName && x.FullName == ci.FullName);
                        if (existingCacheInstance != null)
                        {
                            
                            if (ci.DeployedApplicationInfosIds.NewAggregationIds != null)
                            {
                                CacheInstanceLoader.CacheInstanceDeployedApplicationInfosInsert(
                                existingCacheInstance.Id, ci.DeployedApplicationInfosIds.NewAggregationIds, serverUrl);
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Instance.Error(ex);
                    throw;
                }
            }

        }

        /// <summary>
        /// Reads the NodeConfiguration elements from the NodesConfigurations XML file.
        /// </summary>
        private XmlNodeList LoadNodeConfigurationsXmlFile()
        {
            return XmlHelper.LoadXmlNodeListFromCurrentExecutableDir("NodesConfigurations", "NodesConfigurations", "NodeConfiguration");
        }
        
        /// <summary>
        /// Reads the loader entries whose commonServicesBaseUrl attributes list the servers to
        /// sync.
        /// </summary>
        private XmlNodeList NodeConfigurationApplicationLoaderListXmlFile()
        {
            return XmlHelper.LoadXmlNodeListFromCurrentExecutableDir("NodeConfigurationApplicationLoaderList", "NodeConfigurationApplicationLoaderList", "NodeConfigurationApplicationLoader");
        }

        /// <summary>
        /// Builds NodeConfiguration entities from the XML and saves them to the local repository in
        /// one call, instead of sending them to a service.
        /// </summary>
        private void LoadNodeConfigurationsInManagementConsole()
        {
            var nodeConfigurationsXmlList = LoadNodeConfigurationsXmlFile();
            var nodeConfigurationsList = new EntityList<NodeConfiguration>();
            foreach (XmlNode node in nodeConfigurationsXmlList)
            {
                // Every attribute named here is read directly, so a missing attribute fails on the
                // null access. The type is parsed case-insensitively.
                var nodeConfiguration = new NodeConfiguration
                {
                    Name = node.Attributes["name"].InnerText,
                    NodeUniqueId = node.Attributes["uniqueId"].InnerText,
                    BaseURL = node.Attributes["baseUrl"].InnerText,
                    BaseServiceURL = node.Attributes["baseServiceUrl"].InnerText,
                    CommonServiceBaseURL = node.Attributes["commonServicesBaseUrl"].InnerText,
                    CommonLoggingServiceEndpointName = node.Attributes["commonLoggingServiceEndpointName"].InnerText,
                    GlobalSearchServiceEndpointName = node.Attributes["globalSearchServiceEndpointName"].InnerText,
                    CommonCommonServiceEndpointName = node.Attributes["commonCommonServiceEndpointName"].InnerText,
                    CommonCommunicationsServiceEndpointName = node.Attributes["commonCommunicationsServiceEndpointName"].InnerText,
                    CommonQueryBuilderServiceEndpointName = node.Attributes["commonQueryBuilderServiceEndpointName"].InnerText,
                    FenlalioReceiverServiceEndpointName = node.Attributes["fenlalioReceiverServiceEndpointName"].InnerText,
                    ReceiverServiceEndpointName = node.Attributes["receiverServiceEndpointName"].InnerText,
                    NodeType = (NodeTypeEnum)Enum.Parse(typeof(NodeTypeEnum), node.Attributes["type"].InnerText, true),
                    NodePrefix = node.Attributes["MarketplacePrefix"].InnerText
                };
                // The business-line service URL is optional. It is set only when the attribute
                // exists and the node type is BusinessLine.
                if ((node.Attributes["businessLineBaseServiceUrl"] != null) && (nodeConfiguration.NodeType == NodeTypeEnum.BusinessLine))
                {
                    nodeConfiguration.BusinessLineBaseServiceURL = node.Attributes["businessLineBaseServiceUrl"].InnerText;
                }
                nodeConfigurationsList.Add(nodeConfiguration);
            }
            NodeConfiguration.Repository.Save(nodeConfigurationsList);
        }

        /// <summary>
        /// Same XML mapping as above, but it produces data contracts for the service calls and
        /// returns them without saving.
        /// </summary>
        private CustomList<NodeConfigurationCreateDataContract> LoadNodeConfigurations()
        {
            var nodeConfigurationsXmlList = LoadNodeConfigurationsXmlFile();
            var nodeConfigurationsList = new CustomList<NodeConfigurationCreateDataContract>();
            foreach (XmlNode node in nodeConfigurationsXmlList)
            {
                var nodeConfiguration = new NodeConfigurationCreateDataContract
                {
                    Name = node.Attributes["name"].InnerText,
                    NodeUniqueId = node.Attributes["uniqueId"].InnerText,
                    BaseURL = node.Attributes["baseUrl"].InnerText,
                    BaseServiceURL = node.Attributes["baseServiceUrl"].InnerText,
                    CommonServiceBaseURL = node.Attributes["commonServicesBaseUrl"].InnerText,
                    CommonLoggingServiceEndpointName = node.Attributes["commonLoggingServiceEndpointName"].InnerText,
                    GlobalSearchServiceEndpointName = node.Attributes["globalSearchServiceEndpointName"].InnerText,
                    CommonCommonServiceEndpointName = node.Attributes["commonCommonServiceEndpointName"].InnerText,
                    CommonCommunicationsServiceEndpointName = node.Attributes["commonCommunicationsServiceEndpointName"].InnerText,
                    CommonQueryBuilderServiceEndpointName = node.Attributes["commonQueryBuilderServiceEndpointName"].InnerText,
                    FenlalioReceiverServiceEndpointName = node.Attributes["fenlalioReceiverServiceEndpointName"].InnerText,
                    ReceiverServiceEndpointName = node.Attributes["receiverServiceEndpointName"].InnerText,
                    NodeType = (NodeTypeDataContract)Enum.Parse(typeof(NodeTypeDataContract), node.Attributes["type"].InnerText, true),
                    NodePrefix = node.Attributes["MarketplacePrefix"].InnerText

                };
                nodeConfigurationsList.Add(nodeConfiguration);
            }
            return nodeConfigurationsList;
        }

        /// <summary>
        /// Reads Application elements into data contracts. Every item gets the portal "Public", and
        /// some items are filtered out.
        /// </summary>
        private CustomList<DeployedApplicationInfoDataContract> LoadDeployedApplicationInfos()
        {
            var deployedApplicationsInfos = new CustomList<DeployedApplicationInfoDataContract>();
            var deployedApplications = XmlHelper.LoadXmlNodeListFromCurrentExecutableDir("DeployedApplicationInfo", "Applications", "Application");
            foreach (XmlNode node in deployedApplications)
            {
                var dai = new DeployedApplicationInfoDataContract
                {
                    PortalId = "Public",
                    ClusterId = node.Attributes["ClusterId"].InnerText,
                    NodeId = node.Attributes["NodeId"].InnerText,
                    ApplicationUrl = node.Attributes["ApplicationUrl"].InnerText
                };

                // bool.Parse throws if the value is not "true" or "false", unlike the TryParse
                // check below.
                var HasCacheObjectToBeInvalidated = bool.Parse(node.Attributes["HasCacheObjectToBeInvalidated"].InnerText);
                // Type is optional. It names the cache application group that the cache structure
                // file refers to.
                if (node.Attributes["Type"] != null)
                {
                    dai.CacheInstanceApplication = node.Attributes["Type"].InnerText;
                }
                bool res = false;
                // An item is kept only if it has cache objects to invalidate, its URL does not
                // start with "$", and IsFrontEndApplication parses as a bool. The &&
                // short-circuits, so IsFrontEndApplication is read only when the first two tests
                // pass.
                if (HasCacheObjectToBeInvalidated && !dai.ApplicationUrl.StartsWith("$")
                    && bool.TryParse(node.Attributes["IsFrontEndApplication"].InnerText, out res))
                {
                    dai.IsFrontEndApplication = res;
                    deployedApplicationsInfos.Add(dai);
                }
            }
            return deployedApplicationsInfos;
        }

        /// <summary>
        /// Builds cache instance contracts from CacheInstancesStructure. With onlyCaches true, each
        /// cache gets an empty Id list. Otherwise, every child element's text names an application
        /// group, and the Ids of all applications in that group are added.
        /// </summary>
        private CustomList<CacheInstanceDataContract> LoadCacheInstances(CustomList<DeployedApplicationInfoDataContract> deployedApplications, bool onlyCaches)
        {
            var caches = new CustomList<CacheInstanceDataContract>();
            var cacheStructure = XmlHelper.LoadXmlNodeListFromCurrentExecutableDir("CacheInstancesStructure", "CacheInstances", "CacheInstance");
            foreach (XmlNode node in cacheStructure)
            {
                var cache = new CacheInstanceDataContract
                {
                    DeployedApplicationInfosIds = new AggregationListDataContract(),
                    FullName = node.Attributes["FullName"].InnerText,
                    FriendlyName = node.Attributes["FriendlyName"].InnerText
                };
                // The Id list is always created here, even when it stays empty.
                cache.DeployedApplicationInfosIds.NewAggregationIds = new CustomList<long>();
                var children = node.ChildNodes;
                var daisFound = new CustomList<DeployedApplicationInfoDataContract>();
                if (!onlyCaches)
                {
                    // DAI
                    foreach (XmlNode item in children)
                    {
                        var name = item.InnerText;
                    
                        // An application whose group is named by several child elements is added
                        // once per match, so its Id can appear more than once.
                        daisFound = deployedApplications.FindAll(x => x.CacheInstanceApplication == name);
                        foreach (var dai in daisFound)
                        {
                            cache.DeployedApplicationInfosIds.NewAggregationIds.Add(dai.Id);
                        }
                    }
                }
                
                caches.Add(cache);
            }
            return caches;
        }

        /// <summary>
        /// Does the same work as LoadCacheInstances with onlyCaches false, but over
        /// DeployedApplicationInfo entities, and returns create contracts.
        /// </summary>
        private CustomList<CacheInstanceCreateDataContract> LoadCacheInstancesManagementConsole(CustomList<DeployedApplicationInfo> deployedApplications)
        {
            var caches = new CustomList<CacheInstanceCreateDataContract>();
            var cacheStructure = XmlHelper.LoadXmlNodeListFromCurrentExecutableDir("CacheInstancesStructure", "CacheInstances", "CacheInstance");
            foreach (XmlNode node in cacheStructure)
            {
                var cache = new CacheInstanceCreateDataContract
                {
                    DeployedApplicationInfosIds = new AggregationListDataContract(),
                    FullName = node.Attributes["FullName"].InnerText,
                    FriendlyName = node.Attributes["FriendlyName"].InnerText
                };
                cache.DeployedApplicationInfosIds.NewAggregationIds = new CustomList<long>();
                var children = node.ChildNodes;
                var daisFound = new CustomList<DeployedApplicationInfo>();
                foreach (XmlNode item in children)
                {
                    var name = item.InnerText;

                    daisFound = deployedApplications.FindAll(x => x.CacheInstanceApplication == name);
                    foreach (var dai in daisFound)
                    {
                        cache.DeployedApplicationInfosIds.NewAggregationIds.Add(dai.Id);
                    }
                }

                caches.Add(cache);
            }
            return caches;
        }

        /// <summary>
        /// Replaces the process-wide validation callback. A server certificate is accepted only
        /// when SslPolicyErrors is None, so any chain, name or availability error rejects the
        /// connection.
        /// </summary>
        private void InitiateSSLTrust()
        {
            ServicePointManager.ServerCertificateValidationCallback =
                (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
        }

        #endregion
    }
}
