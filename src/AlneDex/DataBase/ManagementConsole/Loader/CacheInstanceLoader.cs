/*
 * Moves cache instance records between this program and a configuration web service. One method
 * writes them straight into the local ManagementConsole repository. Each of the others opens its
 * own ConfigurationServiceClient at the base URL plus a fixed relative path, sends one request,
 * and disposes the client. Every request carries the system user code, company code and
 * application name from CommonSettings. Create and get-all return the service's item list, while
 * delete, update and link-insert return nothing. The methods share only the path field, so none
 * depends on another having run first.
 */
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities.Configuration;
using Fenlalio.CommonLibrary.Services.Contracts.Configuration;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.DataBase.ManagementConsole.Loader
{
    public class CacheInstanceLoader
    {
        #region Public Static Methods

        /// <summary>
        /// Saves the cache instances in the ManagementConsole database.
        /// </summary>
        /// <param name="cacheInstances">The cache instances.</param>
        public static void CacheInstanceInManagementConsole(CustomList<CacheInstanceCreateDataContract> cacheInstances)
        {
            // Each input item produces one new entity and one Save call, so an empty list saves
            // nothing. The method returns nothing, so callers get no reference to the saved
            // entities.
            foreach (var cacheInstance in cacheInstances)
            {
                // Only full name, friendly name and the deployed application ids pass through to
                // the entity, and any other contract fields are dropped.
                var c = new CacheInstance
                {
                    FullName = cacheInstance.FullName,
                    FriendlyName = cacheInstance.FriendlyName,
                    DeployedApplicationInfosIds = SOAAdapter.Transform(cacheInstance.DeployedApplicationInfosIds)
                };
                CacheInstance.Repository.Save(c);
            }
        }

        public static CustomList<CacheInstanceDataContract> LoadCacheInstances(CustomList<CacheInstanceDataContract> cacheInstances, string destinationsCommonServicesBaseUrl)
        {
            var result = new CustomList<CacheInstanceDataContract>();

            // The base URL and the path are joined by plain concatenation with no separator added,
            // so the base must end with a slash. The using block disposes the client whether the
            // call returns or throws.
            using (var client = new ConfigurationServiceClient(new System.ServiceModel.EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                // The request is tagged with system-level identity values from CommonSettings, not
                // with values passed in by the caller.
                var requestMessage = new CacheInstancesCreateRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                // The whole list is wrapped and sent in one request rather than as one call per
                // item.
                requestMessage.ListCacheInstanceInfoInput = new CustomListDataContract<CacheInstanceDataContract>(cacheInstances);

                var responseMessage = client.CacheInstancesCreate(requestMessage);

                // When the response has no output list, result stays the empty list created above,
                // so this path never returns null.
                if (responseMessage.ListCacheInstanceOutput != null)
                {
                    result = responseMessage.ListCacheInstanceOutput.Items;
                }
            }

            return result;
        }

        public static CustomList<CacheInstanceDataContract> GetCacheInstances(string destinationsCommonServicesBaseUrl)
        {
            var result = new CustomList<CacheInstanceDataContract>();

            using (var client = new ConfigurationServiceClient(new System.ServiceModel.EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMessage = new CacheInstanceGetAllRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                var responseMessage = client.CacheInstanceGetAll(requestMessage);

                // This uses the same fallback as the create call: with no query result, the empty
                // list is returned.
                if (responseMessage.QueryResult != null)
                {
                    result = responseMessage.QueryResult.Items;
                }
            }

            return result;
        }

        public static void DeleteCacheInstances(CustomList<CacheInstanceDataContract> cacheInstancesToDelete, string destinationsCommonServicesBaseUrl)
        {
            using (var client = new ConfigurationServiceClient(new System.ServiceModel.EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMessage = new CacheInstancesDeleteRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                // All items to delete go in a single request, and nothing is returned to report
                // which deletions took effect.
                requestMessage.ListCacheInstancesInput = new CustomListDataContract<CacheInstanceDataContract>(cacheInstancesToDelete);

                client.CacheInstancesDelete(requestMessage);
            }
        }

        public static void DeleteAllCacheInstanceDeployedApplicationInfos(string destinationsCommonServicesBaseUrl)
        {
            using (var client = new ConfigurationServiceClient(new System.ServiceModel.EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                // This request carries only caller info and no ids, so it is not limited to any
                // list the caller holds.
                var requestMessage = new DeleteAllCacheInstanceDeployedApplicationInfosAllRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                client.DeleteAllCacheInstanceDeployedApplicationInfosAll(requestMessage);
            }
        }

        public static void UpdateCacheInstances(CustomList<CacheInstanceDataContract> cacheInstancesToUpdate, string destinationsCommonServicesBaseUrl)
        {
            using (var client = new ConfigurationServiceClient(new System.ServiceModel.EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMsg = new CacheInstancesUpdateRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                // The full list of updated contracts is sent as one batch, and the method returns
                // nothing.
                requestMsg.ListCacheInstancesToUpdate = new CustomListDataContract<CacheInstanceDataContract>(cacheInstancesToUpdate);

                client.CacheInstancesUpdate(requestMsg);
            }
        }

        public static void CacheInstanceDeployedApplicationInfosInsert(long cacheInstanceId, CustomList<long> deployedAppInfoIds, string destinationsCommonServicesBaseUrl)
        {
            using (var client = new ConfigurationServiceClient(new System.ServiceModel.EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMsg = new CacheInstanceDeployedApplicationInfosInsertRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                // One cache instance id and the whole list of deployed application ids are sent
                // together, so the single request covers that instance and every id in the list.
                requestMsg.CacheInstanceId = cacheInstanceId;
                requestMsg.ListDeployApplInfosIds = new CustomListDataContract<long>(deployedAppInfoIds);

                client.CacheInstanceDeployedApplicationInfosInsert(requestMsg);
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// This field is static and not readonly. Every service method in the class appends it
        /// directly to the base URL it receives.
        /// </summary>
        private static string configurationServicePath = "Configuration/ConfigurationService.svc";

        #endregion //Private Fields
    }


}
