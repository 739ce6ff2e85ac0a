/*
 * Runs the AlneDex loader and its service helpers against in-memory ConfigurationService hosts and
 * the ManagementConsole PostgreSQL database. Before each test the constructor hosts one service
 * for each commonServicesBaseUrl of NodeConfigurationApplicationLoaderList.xml and a last one for
 * the ManagemenConsoleCommonService setting, keeping hosts and services at matching indices, and
 * drops the tables the assertions read; Dispose closes the hosts afterwards. Tests call Execute or
 * a loader helper, then check the services' lists and, through Rows, the database. Tests that take
 * services[2] as the Management Console service rely on the list naming two servers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using ConfigurationServiceStandIn;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Helpers;
using Fenlalio.CommonLibrary.Services.Contracts.Configuration;
using ManagementConsole.Loader.CacheInstance.MetaModels;
using Npgsql;
using Xunit;

namespace AlneDex.DataBase.ManagementConsole.Loader.Tests
{
    /// <summary>
    /// Runs the loader on the shipped data files against the stand-in service, hosted here anew for
    /// each test at the base URLs that the loader syncs, and against the database of setup.sh, which
    /// each test starts without tables. The tests of one class run one after another.
    /// </summary>
    public class LoaderTests : IDisposable
    {
        /// <summary>
        /// The program folder, from which the loader reads its data files and
        /// ManagementConsole.sql; the deletion test edits the copies here and must restore them.
        /// </summary>
        private static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Parallel to services: hosts[i] serves services[i], which lets the failure test take one
        /// server down by index.
        /// </summary>
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();
        private readonly List<ConfigurationService> services = new List<ConfigurationService>();

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets freshly opened hosts with
        /// empty stores.
        /// </summary>
        public LoaderTests()
        {
            var urls = XmlHelper.LoadXmlNodeListFromCurrentExecutableDir("NodeConfigurationApplicationLoaderList", "NodeConfigurationApplicationLoaderList", "NodeConfigurationApplicationLoader")
                .Cast<XmlNode>().Select(n => n.Attributes["commonServicesBaseUrl"].Value)
                .Concat(new[] { ConfigurationManager.AppSettings["ManagemenConsoleCommonService"] });
            foreach (var url in urls)
            {
                ConfigurationService service;
                hosts.Add(ConfigurationService.Open(url, out service));
                services.Add(service);
            }
            // IF EXISTS lets this run whether some, all or none of the four tables exist yet, as
            // on the very first test.
            Rows("DROP TABLE IF EXISTS CacheInstanceDeployedApplicationInfo, CacheInstance, DeployedApplicationInfo, EventReport");
        }

        public void Dispose()
        {
            hosts.ForEach(h => h.Close());
        }

        /// <summary>
        /// Runs any SQL on its own connection and returns the first column of each row as text,
        /// e.g. count(*) of 3 gives "3"; a statement without rows, such as a DROP or the schema
        /// script, gives an empty list.
        /// </summary>
        private static List<string> Rows(string sql)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ManagementConsole"].ConnectionString))
            {
                connection.Open();
                using (var reader = new NpgsqlCommand(sql, connection).ExecuteReader())
                {
                    var rows = new List<string>();
                    while (reader.Read())
                    {
                        rows.Add(reader.GetValue(0).ToString());
                    }
                    return rows;
                }
            }
        }

        /// <summary>
        /// Each call uses a new loader and disposes it on return, so two calls in one test are two
        /// separate runs, the second finding the tables the first created.
        /// </summary>
        private static void Execute()
        {
            using (var loader = new AlneDexDBLoader())
            {
                loader.Execute();
            }
        }

        private static string Url(string path)
        {
            return "http://127.0.0.1:8080/" + path;
        }

        /// <summary>
        /// Single throws if no application, or more than one, has that CacheInstanceApplication, so
        /// a missing or doubled type fails the test here instead of yielding another id.
        /// </summary>
        private static long AppId(ConfigurationService service, string type)
        {
            return service.Applications.Single(a => a.CacheInstanceApplication == type).Id;
        }

        private static long CacheId(ConfigurationService service, string friendlyName)
        {
            return service.Caches.Single(c => c.FriendlyName == friendlyName).Id;
        }

        private static string Snapshot(ConfigurationService service)
        {
            return string.Join(";", service.Applications.Select(a => a.Id + a.ApplicationUrl).Concat(service.Caches.Select(c => c.Id + c.FullName))
                .Concat(service.Links.Select(l => l.Key + ":" + string.Join(",", l.Value))));
        }

        [Fact]
        public void InitialLoadCreatesTheSchemaSyncsEveryServerAndSavesTheEventReports()
        {
            Execute();

            foreach (var service in services)
            {
                Assert.Equal(new[] { "PUB01", "BL01" }, service.NodeConfigurations.Select(n => n.NodeUniqueId));
                // Neither the application whose cache is not to be invalidated nor the "$" URL is kept.
                Assert.Equal(new[] { Url("public/web/"), Url("public/services/"), Url("businessline/web/"), Url("businessline/services/"), Url("businessline/static/") },
                    service.Applications.Select(a => a.ApplicationUrl));
                // Assert.Equal compares sequences, so the Reference data links must come in
                // exactly this application order.
                Assert.Equal(new[] { AppId(service, "ReferenceData.Services.Host"), AppId(service, "Public.AlneDex.Web.Public"), AppId(service, "BusinessLine.Web") },
                    service.Links[CacheId(service, "Reference data")]);
                Assert.Equal(new[] { AppId(service, "BusinessLine.Services.Host") }, service.Links[CacheId(service, "Business line")]);
            }
            // The query expects Type stored as its name text, and ORDER BY Id gives save order: an
            // information event from PUB01, then a warning and an error from BL01.
            Assert.Equal(new[] { "Information PUB01", "Warning BL01", "Error BL01" }, Rows("SELECT Type || ' ' || SourceNodeUniqueId FROM EventReport ORDER BY Id"));
        }

        [Fact]
        public void IncrementalLoadAddsNothingTwiceAndRebuildsTheSameLinks()
        {
            Execute();
            var before = services.Select(Snapshot).ToList();
            // Emptied before the second run, so the assertion below shows that run pushed no node
            // configuration again.
            services.ForEach(s => s.NodeConfigurations.Clear());

            Execute();

            // Equal snapshots mean every id, URL, cache name and link list came through the second
            // run unchanged, and the event report count below shows it saved none again.
            Assert.Equal(before, services.Select(Snapshot));
            Assert.All(services, s => Assert.Empty(s.NodeConfigurations));
            Assert.Equal(new[] { "3" }, Rows("SELECT count(*) FROM EventReport"));
        }

        [Fact]
        public void IncrementalLoadDeletesTheApplicationsAndCachesThatTheFilesNoLongerHold()
        {
            Execute();
            // Both shipped files are trimmed in place and their original text restored in finally,
            // so a failing load cannot leave later tests with shortened data.
            var files = new[] { "DeployedApplicationInfo.xml", "CacheInstancesStructure.xml" }.Select(f => Path.Combine(dir, f)).ToList();
            var texts = files.Select(File.ReadAllText).ToList();
            try
            {
                // removed[i] pairs with files[i]: the ReferenceData.Services.Host application from
                // DeployedApplicationInfo.xml and the Business line cache from
                // CacheInstancesStructure.xml; if either is not found, node is null and the test
                // fails before loading.
                var removed = new[] { "//*[@Type='ReferenceData.Services.Host']", "//*[@FriendlyName='Business line']" };
                for (var i = 0; i < files.Count; i++)
                {
                    var document = new XmlDocument();
                    document.Load(files[i]);
                    var node = document.SelectSingleNode(removed[i]);
                    node.ParentNode.RemoveChild(node);
                    document.Save(files[i]);
                }

                Execute();
            }
            finally
            {
                for (var i = 0; i < files.Count; i++)
                {
                    File.WriteAllText(files[i], texts[i]);
                }
            }

            foreach (var service in services)
            {
                Assert.Equal(new[] { Url("public/web/"), Url("businessline/web/"), Url("businessline/services/"), Url("businessline/static/") },
                    service.Applications.Select(a => a.ApplicationUrl));
                Assert.Equal(new[] { "Reference data" }, service.Caches.Select(c => c.FriendlyName));
                // Single shows the Business line cache's link list went with it, and Reference
                // data keeps links only to the two remaining applications, down from three.
                Assert.Equal(new[] { AppId(service, "Public.AlneDex.Web.Public"), AppId(service, "BusinessLine.Web") }, service.Links.Single().Value);
            }
        }

        [Fact]
        public void FailureStopsAtTheServerThatIsDownPrintsTheErrorAndExitsWithOne()
        {
            // The run should reach the server at index 0, fail on this one, and never reach the
            // Management Console service at index 2.
            hosts[1].Close();
            var stdout = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Starts the loader program through its entry point with no arguments, as a
                // command-line start would, so what Main prints and the exit code it sets are
                // checked too.
                typeof(AlneDexDBLoader).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                Assert.Equal(1, Environment.ExitCode);
            }
            finally
            {
                Console.SetOut(stdout);
                // Console.Out and Environment.ExitCode are process-wide, so both are put back even
                // when an assertion fails; otherwise later output would go into the StringWriter
                // and the test process would end with code 1.
                Environment.ExitCode = 0;
            }

            Assert.Contains("System.Net.WebException: ", output.ToString());
            Assert.Contains("Loader.Main", output.ToString());
            // The server before the one that is down keeps its changes; the ones after are untouched.
            Assert.NotEmpty(services[0].Applications);
            Assert.Empty(services[2].NodeConfigurations);
            // The count query succeeds, so the EventReport table exists, yet no event report was
            // saved before the failure.
            Assert.Equal(new[] { "0" }, Rows("SELECT count(*) FROM EventReport"));
        }

        [Fact]
        public void CacheInstanceLoaderCreatesGetsUpdatesLinksAndDeletesThroughTheService()
        {
            var url = ConfigurationManager.AppSettings["ManagemenConsoleCommonService"];
            var service = services[2];
            var created = CacheInstanceLoader.LoadCacheInstances(new CustomList<CacheInstanceDataContract>
            {
                new CacheInstanceDataContract { FullName = "A", FriendlyName = "a" },
                new CacheInstanceDataContract { FullName = "B", FriendlyName = "b" }
            }, url);
            Assert.Equal(service.Caches.Select(c => c.Id), created.Select(c => c.Id));

            var all = CacheInstanceLoader.GetCacheInstances(url);
            Assert.Equal(new[] { "A", "B" }, all.Select(c => c.FullName));

            all[0].FullName = "A2";
            CacheInstanceLoader.UpdateCacheInstances(new CustomList<CacheInstanceDataContract> { all[0] }, url);
            Assert.Equal("A2", service.Caches[0].FullName);

            // 7 and 8 need not name real applications, since the service stores the linked ids
            // without checking them.
            CacheInstanceLoader.CacheInstanceDeployedApplicationInfosInsert(all[1].Id, new CustomList<long> { 7, 8 }, url);
            Assert.Equal(new long[] { 7, 8 }, service.Links[all[1].Id]);
            CacheInstanceLoader.DeleteAllCacheInstanceDeployedApplicationInfos(url);
            Assert.Empty(service.Links);

            CacheInstanceLoader.DeleteCacheInstances(new CustomList<CacheInstanceDataContract> { all[0] }, url);
            Assert.Equal(new[] { all[1].Id }, service.Caches.Select(c => c.Id));
        }

        [Fact]
        public void DeployedApplicationInfoLoaderCreatesGetsAndDeletesThroughTheService()
        {
            var url = ConfigurationManager.AppSettings["ManagemenConsoleCommonService"];
            var created = DeployedApplicationInfoLoader.LoadDeployedApplicationInfos(new CustomList<DeployedApplicationInfoDataContract>
            {
                new DeployedApplicationInfoDataContract { ApplicationUrl = Url("a/"), IsFrontEndApplication = true },
                new DeployedApplicationInfoDataContract { ApplicationUrl = Url("b/") }
            }, url);
            Assert.Equal(services[2].Applications.Select(a => a.Id), created.Select(a => a.Id));

            var all = DeployedApplicationInfoLoader.GetDeployedApplicationInfos(url);
            Assert.Equal(new[] { true, false }, all.Select(a => a.IsFrontEndApplication));

            DeployedApplicationInfoLoader.DeleteDeployedApplicationInfo(new CustomList<DeployedApplicationInfoDataContract> { all[0] }, url);
            Assert.Equal(new[] { Url("b/") }, DeployedApplicationInfoLoader.GetDeployedApplicationInfos(url).Select(a => a.ApplicationUrl));
        }

        [Fact]
        public void DirectSavesWriteTheApplicationsAndTheLinkedCachesInTheDatabase()
        {
            // This test saves straight into the database without running the loader, so it builds
            // the schema itself from the shipped script after the constructor dropped the tables.
            Rows(File.ReadAllText(Path.Combine(dir, "ManagementConsole.sql")));

            var saved = DeployedApplicationInfoLoader.LoadDeployedApplicationInfosInManagementConsole(new CustomList<DeployedApplicationInfoDataContract>
            {
                new DeployedApplicationInfoDataContract { PortalId = "Public", ClusterId = "C1", NodeId = "N1", ApplicationUrl = Url("a/"), CacheInstanceApplication = "BusinessLine.Web" },
                new DeployedApplicationInfoDataContract { PortalId = "Public", ClusterId = "C1", NodeId = "N1", ApplicationUrl = Url("b/"), IsFrontEndApplication = true }
            });
            var ids = saved.Select(a => a.Id.ToString()).ToList();
            Assert.Equal(ids, Rows("SELECT Id FROM DeployedApplicationInfo ORDER BY Id"));
            // The second application has no CacheInstanceApplication, so coalesce turns its null
            // into '' and the row reads " true"; PostgreSQL writes booleans as true and false.
            Assert.Equal(new[] { "BusinessLine.Web false", " true" }, Rows("SELECT coalesce(CacheInstanceApplication, '') || ' ' || IsFrontEndApplication FROM DeployedApplicationInfo ORDER BY Id"));

            CacheInstanceLoader.CacheInstanceInManagementConsole(new CustomList<CacheInstanceCreateDataContract>
            {
                new CacheInstanceCreateDataContract
                {
                    FullName = "C",
                    FriendlyName = "c",
                    DeployedApplicationInfosIds = new AggregationListDataContract { NewAggregationIds = new CustomList<long>(saved.Select(a => a.Id)) }
                }
            });
            Assert.Equal(ids.Select(id => "C " + id), Rows("SELECT c.FullName || ' ' || l.DeployedApplicationInfoId FROM CacheInstance c JOIN CacheInstanceDeployedApplicationInfo l ON l.CacheInstanceId = c.Id ORDER BY 1"));
        }

        [Fact]
        public void CacheInstancesDeserializeReadsTheShippedCacheStructure()
        {
            var caches = CacheInstances.Deserialize(Path.Combine(dir, "CacheInstancesStructure.xml")).CacheInstance;

            Assert.Equal(new[] { "AlneDex.Caches.ReferenceDataCache", "AlneDex.Caches.BusinessLineCache" }, caches.Select(c => c.FullName));
            Assert.Equal(new[] { "Reference data", "Business line" }, caches.Select(c => c.FriendlyName));
            // The second cache's application entries are compared through ToString, so the check
            // is on their printed text.
            Assert.Equal(new[] { "BusinessLineServicesHost", "ArchiveServicesHost" }, caches[1].Application.Select(a => a.ToString()));
        }
    }
}
