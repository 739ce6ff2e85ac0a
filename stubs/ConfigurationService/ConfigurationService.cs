// Stand-in for the platform's configuration service: one in-memory store per base URL, with ids
// assigned on create; it prints one line per call so that a loader run can be read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Services.Contracts.Configuration;

namespace ConfigurationServiceStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class ConfigurationService : IConfigurationService
    {
        private readonly string baseUrl;
        private long lastId;

        public readonly CustomList<DeployedApplicationInfoDataContract> Applications = new CustomList<DeployedApplicationInfoDataContract>();
        public readonly CustomList<CacheInstanceDataContract> Caches = new CustomList<CacheInstanceDataContract>();
        public readonly CustomList<NodeConfigurationCreateDataContract> NodeConfigurations = new CustomList<NodeConfigurationCreateDataContract>();
        /// <summary>The linked application ids of each cache, by cache id.</summary>
        public readonly Dictionary<long, CustomList<long>> Links = new Dictionary<long, CustomList<long>>();

        public ConfigurationService(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        /// <summary>
        /// Hosts a new service at base URL + Configuration/ConfigurationService.svc.
        /// </summary>
        public static ServiceHost Open(string baseUrl, out ConfigurationService service)
        {
            service = new ConfigurationService(baseUrl);
            var host = new ServiceHost(service, new Uri(baseUrl));
            host.AddServiceEndpoint(typeof(IConfigurationService), new BasicHttpBinding(), "Configuration/ConfigurationService.svc");
            host.Open();
            // Mono's Open leaves an ambient transaction on the calling thread, which database
            // connections opened on it later would enlist in and never commit.
            Transaction.Current = null;
            return host;
        }

        public static void Main(string[] baseUrls)
        {
            foreach (var baseUrl in baseUrls)
            {
                ConfigurationService service;
                Open(baseUrl, out service);
                Console.WriteLine("{0} listening", baseUrl);
            }
            Thread.Sleep(Timeout.Infinite);
        }

        private void Print(string operation, IEnumerable<object> items)
        {
            Console.WriteLine("{0} {1}: {2}", baseUrl, operation, string.Join(", ", items));
        }

        public CacheInstancesCreateResponseMessage CacheInstancesCreate(CacheInstancesCreateRequestMessage request)
        {
            var created = request.ListCacheInstanceInfoInput.Items;
            created.ForEach(c => c.Id = ++lastId);
            Caches.AddRange(created);
            Print("caches created", created.Select(c => c.Id + " " + c.FullName));
            return new CacheInstancesCreateResponseMessage { ListCacheInstanceOutput = new CustomListDataContract<CacheInstanceDataContract>(created) };
        }

        public CacheInstanceGetAllResponseMessage CacheInstanceGetAll(CacheInstanceGetAllRequestMessage request)
        {
            Print("caches read", new object[] { Caches.Count });
            return new CacheInstanceGetAllResponseMessage { QueryResult = new CustomListDataContract<CacheInstanceDataContract>(Caches) };
        }

        public void CacheInstancesDelete(CacheInstancesDeleteRequestMessage request)
        {
            var ids = request.ListCacheInstancesInput.Items.Select(c => c.Id).ToList();
            Caches.RemoveAll(c => ids.Contains(c.Id));
            ids.ForEach(id => Links.Remove(id));
            Print("caches deleted", ids.Cast<object>());
        }

        public void CacheInstancesUpdate(CacheInstancesUpdateRequestMessage request)
        {
            var updates = request.ListCacheInstancesToUpdate.Items;
            foreach (var update in updates)
            {
                var cache = Caches.Single(c => c.Id == update.Id);
                cache.FullName = update.FullName;
                cache.FriendlyName = update.FriendlyName;
            }
            Print("caches updated", updates.Select(c => c.Id + " " + c.FullName));
        }

        public void DeleteAllCacheInstanceDeployedApplicationInfosAll(DeleteAllCacheInstanceDeployedApplicationInfosAllRequestMessage request)
        {
            Print("all links deleted", new object[] { Links.Values.Sum(l => l.Count) });
            Links.Clear();
        }

        public void CacheInstanceDeployedApplicationInfosInsert(CacheInstanceDeployedApplicationInfosInsertRequestMessage request)
        {
            CustomList<long> links;
            if (!Links.TryGetValue(request.CacheInstanceId, out links))
            {
                Links[request.CacheInstanceId] = links = new CustomList<long>();
            }
            links.AddRange(request.ListDeployApplInfosIds.Items);
            Print("links inserted for cache " + request.CacheInstanceId, request.ListDeployApplInfosIds.Items.Cast<object>());
        }

        public DeployedApplicationInfosCreateResponseMessage DeployedApplicationInfosCreate(DeployedApplicationInfosCreateRequestMessage request)
        {
            var created = request.ListDeployedApplicationInfoInput.Items;
            created.ForEach(a => a.Id = ++lastId);
            Applications.AddRange(created);
            Print("applications created", created.Select(a => a.Id + " " + a.ApplicationUrl));
            return new DeployedApplicationInfosCreateResponseMessage { ListDeployedApplicationInfoOutput = new CustomListDataContract<DeployedApplicationInfoDataContract>(created) };
        }

        public DeployedApplicationInfoGetAllResponseMessage DeployedApplicationInfoGetAll(DeployedApplicationInfoGetAllRequestMessage request)
        {
            Print("applications read", new object[] { Applications.Count });
            return new DeployedApplicationInfoGetAllResponseMessage { QueryResult = new CustomListDataContract<DeployedApplicationInfoDataContract>(Applications) };
        }

        public void DeployedApplicationInfosDelete(DeployedApplicationInfosDeleteRequestMessage request)
        {
            var ids = request.ListDeployedApplicationInfoInput.Items.Select(a => a.Id).ToList();
            Applications.RemoveAll(a => ids.Contains(a.Id));
            Print("applications deleted", ids.Cast<object>());
        }

        public void NodeConfigurationsCreate(NodeConfigurationsCreateRequestMessage request)
        {
            var created = request.ListNodeConfigurationInput.Items;
            NodeConfigurations.AddRange(created);
            Print("node configurations created", created.Select(n => n.NodeUniqueId));
        }
    }
}
