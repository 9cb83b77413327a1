using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using ActKey;
using ActKey.Stubs;
using Key_Activate.Packaging;
using Newtonsoft.Json;
using Xunit;

namespace ActKey.Tests
{
    /// <summary>
    /// Starts the licence stand-in on the host and port of the App URL that App.config names.
    /// </summary>
    public class LicenceStandIn : IDisposable
    {
        private readonly string prefix = new Uri(ConfigurationManager.AppSettings["ZentemexAPPUrl"]).GetLeftPart(UriPartial.Authority) + "/";
        private HttpListener listener;

        public LicenceStandIn()
        {
            Start();
        }

        public void Start()
        {
            listener = LicenceStub.Start(prefix);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class LicenceServiceTests : IClassFixture<LicenceStandIn>
    {
        private readonly LicenceStandIn standIn;
        private readonly SqlLiteDataBase db = TestData.DataBase(true);

        public LicenceServiceTests(LicenceStandIn standIn)
        {
            this.standIn = standIn;
        }

        private string Rows(string table)
        {
            DataTable rows = db.GetDataTable("select * from " + table);
            // Rows are joined with "|" and their values with ",", so a whole table becomes one
            // string that a single Assert.Equal can compare.
            return string.Join("|", rows.Rows.Cast<DataRow>().Select(row => string.Join(",", row.ItemArray)));
        }

        [Fact]
        public void LogInIsRefusedAndLeavesTheAccountAsItWas()
        {
            UserDetailType type = new Account_Type().GetAccountType("201", "user@example.com");
            Assert.NotEqual("SOLO", type.TYPE);
            Assert.NotEqual("PRIME", type.TYPE);

            // Both tables are captured before the refused calls; equality afterwards shows that a
            // refusal writes nothing.
            string rone = Rows("RONE"), acinf = Rows("ACINF");
            Account_Activat activat = new Account_Activat();
            Assert.Equal("0", activat.ActivatAccount("user@example.com", "secret", "201", "11", "1"));
            Assert.Equal("0", activat.ActivatAccountPrim("user@example.com", "secret", "201", "11", "1"));
            Assert.Equal(rone, Rows("RONE"));
            Assert.Equal(acinf, Rows("ACINF"));
        }

        [Fact]
        public void KeyOfTheKeyWindowFindsNoAccount()
        {
            GSKT RL = new GSKT { OPID = "201", PID = "11", SK2 = "KEY-1" };
            string json = JsonConvert.SerializeObject(new ApiRequestMessage<GSKT>(RL));
            Request_Response_Webservice req_res = new Request_Response_Webservice();

            UserDetail UD = new UserDetail(JsonConvert.DeserializeObject(req_res.CallWebService(json, req_res.ZentemexAPPUrl())).ToString());

            Assert.Equal("", UD.EML);
            Assert.Equal("", UD.PWD);
        }

        [Fact]
        public void UnlinkIsRefused()
        {
            Assert.Equal("0", new Account_Activat().ActivatAccountPrim("user@example.com", "secret", "201", "11", "0"));
        }

        [Fact]
        public void BundleOfTheAlgnInAcinfIsNone()
        {
            Response bundle = new Bundle_Type().GetBundleType("201", "");

            Assert.Equal("NA", bundle.BNDC.CODE);
            Assert.Equal("A1", bundle.BNDC.ALGN);
        }

        [Fact]
        public void WithNothingListeningActivationFailsAndAccountTypeThrows()
        {
            // This closes the listener that every test in the class shares; the finally block
            // starts a new one, so later tests still have a service to reach.
            standIn.Dispose();
            try
            {
                Assert.Equal("0", new Account_Activat().ActivatAccount("user@example.com", "secret", "201", "11", "1"));
                // Unlike activation, which returns "0", and sendSuccessLink, which returns "",
                // GetAccountType lets the WebException reach the caller.
                Assert.ThrowsAny<WebException>(() => new Account_Type().GetAccountType("201", "user@example.com"));
                Assert.Equal("", new SuccessFullLink().sendSuccessLink("201", "KEY-1"));
            }
            finally
            {
                standIn.Start();
            }
        }

        [Fact]
        public void Launch64bitAppStartsTheProgramOfAcinfPathOnlyWhenItExists()
        {
            new Request_Response_Webservice().Launch64bitApp("+1+201", "201");
            // The program named by ACINF.PATH must receive exactly the args given.
            Assert.Equal("+1+201", TestData.StartedWith(5000));

            // PATH now names a file that does not exist, so File.Exists fails and nothing starts,
            // which the Null below checks.
            TestData.DataBase(true).Update("ACINF", new System.Collections.Generic.Dictionary<string, string> { { "PATH", TestData.RecordArgs + ".missing" } }, "OPID='201'");
            new Request_Response_Webservice().Launch64bitApp("+1+201", "201");
            Assert.Null(TestData.StartedWith(1000));
        }
    }
}
