using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Services.Contracts.Configuration;

namespace ManagementConsoleLibrary.NodeConfigurationLoader
{
    /// <summary>
    /// Pushes node configurations to a node's configuration web service, acting as the system user
    /// from CommonSettings.
    /// </summary>
    public class NodeConfigurationLoader
    {
        #region Public Static Methods

        /// <summary>
        /// Creates the node configurations through the service in a single call.
        /// </summary>
        public static void LoadNodeConfigurations(CustomList<NodeConfigurationCreateDataContract> nodeConfigurations, string destinationsCommonServicesBaseUrl)
        {
            using (var client = new ConfigurationServiceClient(new System.ServiceModel.EndpointAddress(destinationsCommonServicesBaseUrl + configurationServicePath)))
            {
                var requestMessage = new NodeConfigurationsCreateRequestMessage(new RequestMessageInfo
                {
                    UserCode = CommonSettings.SystemUserCode,
                    CompanyCode = CommonSettings.SystemCompanyCode,
                    ApplicationName = CommonSettings.ApplicationName
                });

                requestMessage.ListNodeConfigurationInput = new CustomListDataContract<NodeConfigurationCreateDataContract>(nodeConfigurations);

                client.NodeConfigurationsCreate(requestMessage);
            }
        }
        #endregion

        #region Private Fields

        private static string configurationServicePath = "Configuration/ConfigurationService.svc";

        #endregion //Private Fields
    }
}
