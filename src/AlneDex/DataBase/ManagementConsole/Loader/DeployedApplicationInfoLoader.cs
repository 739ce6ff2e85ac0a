/*
 * Handles deployed application info records, either saving them locally in the ManagementConsole
 * repository or exchanging them with a configuration web service. The local save returns the
 * entities it stored. Each service method builds a client from the base URL plus a fixed relative
 * path, sends one request stamped with CommonSettings identity values, and disposes the client.
 * Create and get-all fall back to an empty list when the response holds no items.
 */
using System.ServiceModel;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities.Configuration;
using Fenlalio.CommonLibrary.Services.Contracts.Configuration;
using Fenlalio.CommonLibrary.SOA;

namespace AlneDex.DataBase.ManagementConsole.Loader
{
    public class DeployedApplicationInfoLoader
    {
        #region Public Static Methods

        /// <summary>
        /// Saves the deployed application infos in the ManagementConsole database.
        /// </summary>
        /// <param name="deployedApplications">The deployed applications.</param>
        public static CustomList<DeployedApplicationInfo> LoadDeployedApplicationInfosInManagementConsole(CustomList<DeployedApplicationInfoDataContract> deployedApplications)
        {
            // Results are added in input order, one per input item, so an empty input gives an
            // empty list.
            var ret = new CustomList<DeployedApplicationInfo>();

            foreach (var da in deployedApplications)
            {
                // Portal, cluster and node ids, the URL, the front-end flag and the cache instance
                // application value are all copied from the contract.
                var appInfo = new DeployedApplicationInfo()
                {
                    PortalId = da.PortalId,
                    ClusterId = da.ClusterId,
                    NodeId = da.NodeId,
                    ApplicationUrl = da.ApplicationUrl,
                    IsFrontEndApplication = da.IsFrontEndApplication,
                    CacheInstanceApplication = da.CacheInstanceApplication,
                };

                DeployedApplicationInfo.Repository.Save(appInfo);

                // The object added here is the same one just passed to Save, not a fresh copy.
                ret.Add(appInfo);
            }

            return ret;
        }

        public static CustomList<DeployedApplicationInfoDataContract> LoadDeployedApplicationInfos(CustomList<DeployedApplicationInfoDataContract> deployedApplications, string destinationsCommonServicesBaseUrl)
        {
            var result = new CustomList<DeployedApplicationInfoDataContract>();

            // The path is appended with no separator added, so the base URL must end with a slash.
            using (var client = new ConfigurationServiceClient(new EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMessage = new DeployedApplicationInfosCreateRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                // All contracts go in one create request instead of one call per item.
                requestMessage.ListDeployedApplicationInfoInput = new CustomListDataContract<DeployedApplicationInfoDataContract>(deployedApplications);

                var responseMessage = client.DeployedApplicationInfosCreate(requestMessage);

                // With no output list, the empty result created above is returned rather than
                // null.
                if (responseMessage.ListDeployedApplicationInfoOutput != null)
                {
                    result = responseMessage.ListDeployedApplicationInfoOutput.Items;
                }
            }

            return result;
        }

        public static CustomList<DeployedApplicationInfoDataContract> GetDeployedApplicationInfos(string destinationsCommonServicesBaseUrl)
        {
            var result = new CustomList<DeployedApplicationInfoDataContract>();

            using (var client = new ConfigurationServiceClient(new EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMessage = new DeployedApplicationInfoGetAllRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                var responseMessage = client.DeployedApplicationInfoGetAll(requestMessage);

                // This uses the same fallback as create: a missing query result yields an empty
                // list.
                if (responseMessage.QueryResult != null)
                {
                    result = responseMessage.QueryResult.Items;
                }
            }

            return result;
        }

        public static void DeleteDeployedApplicationInfo(CustomList<DeployedApplicationInfoDataContract> deployedApplicationsToDelete, string destinationsCommonServicesBaseUrl)
        {
            using (var client = new ConfigurationServiceClient(new EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMessage = new DeployedApplicationInfosDeleteRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                // The delete request reuses the same input property name as the create request but
                // is a different message type.
                requestMessage.ListDeployedApplicationInfoInput = new CustomListDataContract<DeployedApplicationInfoDataContract>(deployedApplicationsToDelete);

                client.DeployedApplicationInfosDelete(requestMessage);
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// This path is shared by all three service methods and is concatenated onto each base URL.
        /// </summary>
        private static string configurationServicePath = "Configuration/ConfigurationService.svc";

        #endregion //Private Fields
    }


}
