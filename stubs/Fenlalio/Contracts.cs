// Stand-in for the maker's configuration service contract: the data contracts, the request and
// response messages with the members that the loader sets and reads, the service interface and
// its WCF client.
using System.Runtime.Serialization;
using System.ServiceModel;
using Fenlalio.CommonLibrary.Collections;

namespace Fenlalio.CommonLibrary.Services.Contracts.Configuration
{
    #region Data contracts

    [DataContract]
    public class CustomListDataContract<T>
    {
        public CustomListDataContract(CustomList<T> items)
        {
            Items = items;
        }

        [DataMember] public CustomList<T> Items { get; set; }
    }

    [DataContract]
    public class AggregationListDataContract
    {
        [DataMember] public CustomList<long> NewAggregationIds { get; set; }
    }

    [DataContract]
    public class DeployedApplicationInfoDataContract
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string PortalId { get; set; }
        [DataMember] public string ClusterId { get; set; }
        [DataMember] public string NodeId { get; set; }
        [DataMember] public string ApplicationUrl { get; set; }
        [DataMember] public bool IsFrontEndApplication { get; set; }
        [DataMember] public string CacheInstanceApplication { get; set; }
    }

    [DataContract]
    public class CacheInstanceCreateDataContract
    {
        [DataMember] public string FullName { get; set; }
        [DataMember] public string FriendlyName { get; set; }
        [DataMember] public AggregationListDataContract DeployedApplicationInfosIds { get; set; }
    }

    [DataContract]
    public class CacheInstanceDataContract : CacheInstanceCreateDataContract
    {
        [DataMember] public long Id { get; set; }
    }

    public enum NodeTypeDataContract
    {
        Public,
        Marketplace,
        BusinessLine
    }

    [DataContract]
    public class NodeConfigurationCreateDataContract
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string NodeUniqueId { get; set; }
        [DataMember] public string BaseURL { get; set; }
        [DataMember] public string BaseServiceURL { get; set; }
        [DataMember] public string CommonServiceBaseURL { get; set; }
        [DataMember] public string CommonLoggingServiceEndpointName { get; set; }
        [DataMember] public string GlobalSearchServiceEndpointName { get; set; }
        [DataMember] public string CommonCommonServiceEndpointName { get; set; }
        [DataMember] public string CommonCommunicationsServiceEndpointName { get; set; }
        [DataMember] public string CommonQueryBuilderServiceEndpointName { get; set; }
        [DataMember] public string FenlalioReceiverServiceEndpointName { get; set; }
        [DataMember] public string ReceiverServiceEndpointName { get; set; }
        [DataMember] public NodeTypeDataContract NodeType { get; set; }
        [DataMember] public string NodePrefix { get; set; }
    }

    #endregion

    #region Messages

    [DataContract]
    public class RequestMessageInfo
    {
        [DataMember] public string UserCode { get; set; }
        [DataMember] public string CompanyCode { get; set; }
        [DataMember] public string ApplicationName { get; set; }
    }

    [DataContract]
    public abstract class RequestMessage
    {
        protected RequestMessage(RequestMessageInfo info)
        {
            Info = info;
        }

        [DataMember] public RequestMessageInfo Info { get; set; }
    }

    [DataContract]
    public class CacheInstancesCreateRequestMessage : RequestMessage
    {
        public CacheInstancesCreateRequestMessage(RequestMessageInfo info) : base(info) { }

        [DataMember] public CustomListDataContract<CacheInstanceDataContract> ListCacheInstanceInfoInput { get; set; }
    }

    [DataContract]
    public class CacheInstancesCreateResponseMessage
    {
        [DataMember] public CustomListDataContract<CacheInstanceDataContract> ListCacheInstanceOutput { get; set; }
    }

    [DataContract]
    public class CacheInstanceGetAllRequestMessage : RequestMessage
    {
        public CacheInstanceGetAllRequestMessage(RequestMessageInfo info) : base(info) { }
    }

    [DataContract]
    public class CacheInstanceGetAllResponseMessage
    {
        [DataMember] public CustomListDataContract<CacheInstanceDataContract> QueryResult { get; set; }
    }

    [DataContract]
    public class CacheInstancesDeleteRequestMessage : RequestMessage
    {
        public CacheInstancesDeleteRequestMessage(RequestMessageInfo info) : base(info) { }

        [DataMember] public CustomListDataContract<CacheInstanceDataContract> ListCacheInstancesInput { get; set; }
    }

    [DataContract]
    public class CacheInstancesUpdateRequestMessage : RequestMessage
    {
        public CacheInstancesUpdateRequestMessage(RequestMessageInfo info) : base(info) { }

        [DataMember] public CustomListDataContract<CacheInstanceDataContract> ListCacheInstancesToUpdate { get; set; }
    }

    [DataContract]
    public class DeleteAllCacheInstanceDeployedApplicationInfosAllRequestMessage : RequestMessage
    {
        public DeleteAllCacheInstanceDeployedApplicationInfosAllRequestMessage(RequestMessageInfo info) : base(info) { }
    }

    [DataContract]
    public class CacheInstanceDeployedApplicationInfosInsertRequestMessage : RequestMessage
    {
        public CacheInstanceDeployedApplicationInfosInsertRequestMessage(RequestMessageInfo info) : base(info) { }

        [DataMember] public long CacheInstanceId { get; set; }
        [DataMember] public CustomListDataContract<long> ListDeployApplInfosIds { get; set; }
    }

    [DataContract]
    public class DeployedApplicationInfosCreateRequestMessage : RequestMessage
    {
        public DeployedApplicationInfosCreateRequestMessage(RequestMessageInfo info) : base(info) { }

        [DataMember] public CustomListDataContract<DeployedApplicationInfoDataContract> ListDeployedApplicationInfoInput { get; set; }
    }

    [DataContract]
    public class DeployedApplicationInfosCreateResponseMessage
    {
        [DataMember] public CustomListDataContract<DeployedApplicationInfoDataContract> ListDeployedApplicationInfoOutput { get; set; }
    }

    [DataContract]
    public class DeployedApplicationInfoGetAllRequestMessage : RequestMessage
    {
        public DeployedApplicationInfoGetAllRequestMessage(RequestMessageInfo info) : base(info) { }
    }

    [DataContract]
    public class DeployedApplicationInfoGetAllResponseMessage
    {
        [DataMember] public CustomListDataContract<DeployedApplicationInfoDataContract> QueryResult { get; set; }
    }

    [DataContract]
    public class DeployedApplicationInfosDeleteRequestMessage : RequestMessage
    {
        public DeployedApplicationInfosDeleteRequestMessage(RequestMessageInfo info) : base(info) { }

        [DataMember] public CustomListDataContract<DeployedApplicationInfoDataContract> ListDeployedApplicationInfoInput { get; set; }
    }

    [DataContract]
    public class NodeConfigurationsCreateRequestMessage : RequestMessage
    {
        public NodeConfigurationsCreateRequestMessage(RequestMessageInfo info) : base(info) { }

        [DataMember] public CustomListDataContract<NodeConfigurationCreateDataContract> ListNodeConfigurationInput { get; set; }
    }

    #endregion

    #region Service

    [ServiceContract]
    public interface IConfigurationService
    {
        [OperationContract]
        CacheInstancesCreateResponseMessage CacheInstancesCreate(CacheInstancesCreateRequestMessage request);

        [OperationContract]
        CacheInstanceGetAllResponseMessage CacheInstanceGetAll(CacheInstanceGetAllRequestMessage request);

        [OperationContract]
        void CacheInstancesDelete(CacheInstancesDeleteRequestMessage request);

        [OperationContract]
        void CacheInstancesUpdate(CacheInstancesUpdateRequestMessage request);

        [OperationContract]
        void DeleteAllCacheInstanceDeployedApplicationInfosAll(DeleteAllCacheInstanceDeployedApplicationInfosAllRequestMessage request);

        [OperationContract]
        void CacheInstanceDeployedApplicationInfosInsert(CacheInstanceDeployedApplicationInfosInsertRequestMessage request);

        [OperationContract]
        DeployedApplicationInfosCreateResponseMessage DeployedApplicationInfosCreate(DeployedApplicationInfosCreateRequestMessage request);

        [OperationContract]
        DeployedApplicationInfoGetAllResponseMessage DeployedApplicationInfoGetAll(DeployedApplicationInfoGetAllRequestMessage request);

        [OperationContract]
        void DeployedApplicationInfosDelete(DeployedApplicationInfosDeleteRequestMessage request);

        [OperationContract]
        void NodeConfigurationsCreate(NodeConfigurationsCreateRequestMessage request);
    }

    public class ConfigurationServiceClient : ClientBase<IConfigurationService>, IConfigurationService
    {
        public ConfigurationServiceClient(EndpointAddress address) : base(new BasicHttpBinding(), address)
        {
        }

        public CacheInstancesCreateResponseMessage CacheInstancesCreate(CacheInstancesCreateRequestMessage request) { return Channel.CacheInstancesCreate(request); }

        public CacheInstanceGetAllResponseMessage CacheInstanceGetAll(CacheInstanceGetAllRequestMessage request) { return Channel.CacheInstanceGetAll(request); }

        public void CacheInstancesDelete(CacheInstancesDeleteRequestMessage request) { Channel.CacheInstancesDelete(request); }

        public void CacheInstancesUpdate(CacheInstancesUpdateRequestMessage request) { Channel.CacheInstancesUpdate(request); }

        public void DeleteAllCacheInstanceDeployedApplicationInfosAll(DeleteAllCacheInstanceDeployedApplicationInfosAllRequestMessage request) { Channel.DeleteAllCacheInstanceDeployedApplicationInfosAll(request); }

        public void CacheInstanceDeployedApplicationInfosInsert(CacheInstanceDeployedApplicationInfosInsertRequestMessage request) { Channel.CacheInstanceDeployedApplicationInfosInsert(request); }

        public DeployedApplicationInfosCreateResponseMessage DeployedApplicationInfosCreate(DeployedApplicationInfosCreateRequestMessage request) { return Channel.DeployedApplicationInfosCreate(request); }

        public DeployedApplicationInfoGetAllResponseMessage DeployedApplicationInfoGetAll(DeployedApplicationInfoGetAllRequestMessage request) { return Channel.DeployedApplicationInfoGetAll(request); }

        public void DeployedApplicationInfosDelete(DeployedApplicationInfosDeleteRequestMessage request) { Channel.DeployedApplicationInfosDelete(request); }

        public void NodeConfigurationsCreate(NodeConfigurationsCreateRequestMessage request) { Channel.NodeConfigurationsCreate(request); }
    }

    #endregion
}
