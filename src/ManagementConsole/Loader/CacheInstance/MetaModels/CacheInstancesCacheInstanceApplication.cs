using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace ManagementConsole.Loader.CacheInstance.MetaModels
{
    [GeneratedCodeAttribute("Xsd2Code", "3.0.0.25846")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.platform.example/alnedex/metamodel")]
    public enum CacheInstancesCacheInstanceApplication {
        [XmlEnumAttribute("Archive.Services.Host")]
        ArchiveServicesHost,
        
        [XmlEnumAttribute("BusinessLine.Services.Host")]
        BusinessLineServicesHost,
        
        [XmlEnumAttribute("BusinessLine.Web")]
        BusinessLineWeb,
        
        [XmlEnumAttribute("CommonConfiguration.ConfigurationManagement.WebManager")]
        CommonConfigurationConfigurationManagementWebManager,
        
        [XmlEnumAttribute("Community.PublicServices.Host")]
        CommunityPublicServicesHost,
        
        [XmlEnumAttribute("Community.Services.Host")]
        CommunityServicesHost,
        
        [XmlEnumAttribute("Community.TSAServer")]
        CommunityTSAServer,
        
        [XmlEnumAttribute("Community.Web")]
        CommunityWeb,
        
        [XmlEnumAttribute("ConnectGateway.FileTransferService")]
        ConnectGatewayFileTransferService,
        
        [XmlEnumAttribute("ConnectGateway.MasterData")]
        ConnectGatewayMasterData,
        
        [XmlEnumAttribute("ConnectGateway.Fenlalio.Connect")]
        ConnectGatewayFenlalioConnect,
        
        [XmlEnumAttribute("ContractsManagement.Services.Host")]
        ContractsManagementServicesHost,
        
        [XmlEnumAttribute("ContractsManagement.Web")]
        ContractsManagementWeb,
        
        [XmlEnumAttribute("Directory.Services.Host")]
        DirectoryServicesHost,
        
        [XmlEnumAttribute("Directory.Web")]
        DirectoryWeb,
        
        [XmlEnumAttribute("EAuctions.eAuctions.Api")]
        EAuctionseAuctionsApi,
        
        [XmlEnumAttribute("EAuctions.eAuctions.Web")]
        EAuctionseAuctionsWeb,
        
        [XmlEnumAttribute("EvaluationManagement.Services.Host")]
        EvaluationManagementServicesHost,
        
        [XmlEnumAttribute("EvaluationManagement.Web")]
        EvaluationManagementWeb,
        
        [XmlEnumAttribute("ExternalIntegration.PublicServices.Connect.Host")]
        ExternalIntegrationPublicServicesConnectHost,
        
        [XmlEnumAttribute("ExternalIntegration.PublicServices.Host")]
        ExternalIntegrationPublicServicesHost,
        
        [XmlEnumAttribute("ExternalIntegration.Services.Host")]
        ExternalIntegrationServicesHost,
        
        [XmlEnumAttribute("ExternalIntegration.Web")]
        ExternalIntegrationWeb,
        
        [XmlEnumAttribute("Guaranting.Services.Host")]
        GuarantingServicesHost,
        
        [XmlEnumAttribute("Guaranting.Web")]
        GuarantingWeb,
        
        [XmlEnumAttribute("MDAUnitTests.PublicServices.Host")]
        MDAUnitTestsPublicServicesHost,
        
        [XmlEnumAttribute("MDAUnitTests.Services.Host")]
        MDAUnitTestsServicesHost,
        
        [XmlEnumAttribute("MDAUnitTests.Web")]
        MDAUnitTestsWeb,
        
        [XmlEnumAttribute("ManagementConsole.Services.Host")]
        ManagementConsoleServicesHost,
        
        [XmlEnumAttribute("ManagementConsole.Web")]
        ManagementConsoleWeb,
        
        [XmlEnumAttribute("Marketplace.PublicServices.Host")]
        MarketplacePublicServicesHost,
        
        [XmlEnumAttribute("Marketplace.Services.Host")]
        MarketplaceServicesHost,
        
        [XmlEnumAttribute("Marketplace.Web")]
        MarketplaceWeb,
        
        [XmlEnumAttribute("MarketplaceEAuctions.DataExchange")]
        MarketplaceEAuctionsDataExchange,
        
        [XmlEnumAttribute("MarketplaceEAuctions.eAukce")]
        MarketplaceEAuctionseAukce,

        [XmlEnumAttribute("MarketplacePublic.AlneDex.Web.MarketplacePublic")]
        MarketplacePublicAlneDexWebMarketplacePublic,

        [XmlEnumAttribute("POT.Services.Host")]
        POTServicesHost,
        
        [XmlEnumAttribute("POT.Web")]
        POTWeb,
        
        [XmlEnumAttribute("PTExternalIntegration.BASEExternalIntegration")]
        PTExternalIntegrationBASEExternalIntegration,
        
        [XmlEnumAttribute("PTExternalIntegration.ExternalIntegration")]
        PTExternalIntegrationExternalIntegration,
        
        [XmlEnumAttribute("PTExternalIntegration.Services.Host")]
        PTExternalIntegrationServicesHost,
        
        [XmlEnumAttribute("PTExternalIntegration.Web")]
        PTExternalIntegrationWeb,
        
        [XmlEnumAttribute("PaymentGateway.Services.Host")]
        PaymentGatewayServicesHost,
        
        [XmlEnumAttribute("PaymentGateway.Web")]
        PaymentGatewayWeb,
        
        [XmlEnumAttribute("Portable.PortableServices")]
        PortablePortableServices,
        
        [XmlEnumAttribute("Public.AlneDex.Web.Public")]
        PublicAlneDexWebPublic,
        
        [XmlEnumAttribute("Public.StaticContent")]
        PublicStaticContent,
        
        [XmlEnumAttribute("ReferenceData.PublicServices.Host")]
        ReferenceDataPublicServicesHost,
        
        [XmlEnumAttribute("ReferenceData.Services.Host")]
        ReferenceDataServicesHost,
        
        [XmlEnumAttribute("STS.Web")]
        STSWeb,
        
        [XmlEnumAttribute("Translator.Services.Host")]
        TranslatorServicesHost,
        
        [XmlEnumAttribute("Translator.Web")]
        TranslatorWeb,
        
        [XmlEnumAttribute("FenlalioCA.Services.Host")]
        FenlalioCAServicesHost,
        
        [XmlEnumAttribute("FenlalioCA.FenlalioCAService")]
        FenlalioCAFenlalioCAService,
        
        [XmlEnumAttribute("FenlalioConnect.Services")]
        FenlalioConnectServices,
        
        [XmlEnumAttribute("FenlalioERPIntegration.Services.Host")]
        FenlalioERPIntegrationServicesHost,
        
        [XmlEnumAttribute("FenlalioERPIntegration.Web")]
        FenlalioERPIntegrationWeb,
        
        [XmlEnumAttribute("FenlalioReceiver.Services.Host")]
        FenlalioReceiverServicesHost,
        
        [XmlEnumAttribute("FenlalioReceiver.SvcPckDeliveryFileTrans")]
        FenlalioReceiverSvcPckDeliveryFileTrans,
        
        [XmlEnumAttribute("FenlalioReceiver.Web")]
        FenlalioReceiverWeb,
        
        [XmlEnumAttribute("FenlalioStore.Services.Host")]
        FenlalioStoreServicesHost,
        
        [XmlEnumAttribute("FenlalioStore.Web")]
        FenlalioStoreWeb,
    }
}
