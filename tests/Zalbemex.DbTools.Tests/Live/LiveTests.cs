/*
 * Runs HostDatabaseServices and HeartBeat's processes view against the server process that the
 * SqlServerStandIn fixture starts on a free loopback port. Each test builds a RecentConnection to
 * that port with SQL Server authentication, calls one service and checks the server's answer. The
 * last test registers the services in ApplicationServices' private cache, lets the plug-in poll,
 * and then reads the control's private state by reflection.
 */
extern alias HeartBeat;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Xunit;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Tests.SqlServer;
using ZalbemexDbTools;

namespace Zalbemex.DbTools.Tests.Live
{
    using HeartBeat::Zalbemex.DbTools.Plugins.LockLogger.Controls.OnlineStat;

    /// <summary>
    /// The start's IDatabaseServices and the plug-ins' live code against the SQL Server stand-in.
    /// </summary>
    public class LiveTests : IClassFixture<SqlServerStandIn>
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        private readonly SqlServerStandIn _server;
        private readonly HostDatabaseServices _services = new HostDatabaseServices();

        /// <summary>
        /// xUnit builds a new instance for every test, so Start runs each time. Once the fixture's
        /// process is running, Start returns the port at once, so the whole class shares one
        /// server.
        /// </summary>
        public LiveTests(SqlServerStandIn server)
        {
            _server = server;
            _server.Start();
        }

        /// <summary>
        /// The "host,port" server name sends SqlClient to the fixture's port. The login "sa" is the
        /// fixture's sysadmin, and any other login has no server role.
        /// </summary>
        private RecentConnection Connection(string login = "sa")
        {
            RecentConnection conn = new RecentConnection();
            conn.ServerType = ServerType.SQL_Server;
            conn.ServerName = "127.0.0.1," + _server.Port;
            conn.AuthenticationMode = AuthenticationMode.SqlServer;
            conn.UserName = login;
            conn.Password = "x";
            return conn;
        }

        [Fact]
        public void ServerVersionIsTheMajorVersion()
        {
            // Start got no version, so the fixture reports its default 9.00.1399 and the service
            // returns only the major part, 9.
            Assert.Equal(9, _services.GetServerVersion(Connection()));
        }

        [Fact]
        public void SysAdminRoleFollowsTheLogin()
        {
            Assert.True(_services.IsSysAdminServerRole(Connection("sa")));
            Assert.False(_services.IsSysAdminServerRole(Connection("monitor")));
        }

        [Fact]
        public void PreparingAnEmptySchemaDropsNothing()
        {
            Assert.False(_services.PrepareScriptDeployment(Connection(), "ZalbeMexLockLogger"));
        }

        [Fact]
        public void DatabasesAreListedByName()
        {
            Assert.Equal(new string[] { "master", "model", "msdb", "tempdb" }, _services.GetDatabases(Connection()));
        }

        [Fact]
        public void UnknownTableGivesInvalidObjectName()
        {
            SqlException e = Assert.Throws<SqlException>(() => _services.ExecuteSql(Connection(), "SELECT * FROM dbo._NoSuchTable"));
            // 208 is SQL Server's error number for an invalid object name.
            Assert.Equal(208, e.Number);

            // Declared outside the lambda so that the connection the call hands back through out
            // can be closed after the assertion.
            IDbConnection conn = null;
            e = Assert.Throws<SqlException>(() => _services.ExecuteReader(Connection(), "SELECT * FROM dbo._NoSuchTable WHERE id = @id", out conn,
                new string[] { "@id" }, new object[] { 1 }));
            Assert.Equal(208, e.Number);
            conn.Close();
        }

        /// <summary>
        /// HeartBeat's processes view gets the start's services as the program hands them on
        /// (ApplicationServices.GetService), polls sysprocesses and hints a bubble with its last batch.
        /// </summary>
        [Fact]
        public void ProcessesViewShowsOwnSessionWithItsLastBatch()
        {
            // ApplicationServices keeps the services it finds in a private static dictionary.
            // Adding the test's instance there, and only when no IDatabaseServices is cached yet,
            // is how the plug-in's GetService call receives it.
            Dictionary<Type, object> found = (Dictionary<Type, object>)typeof(ApplicationServices)
                .GetField("_foundServices", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            lock (found)
                if (!found.ContainsKey(typeof(IDatabaseServices)))
                    found[typeof(IDatabaseServices)] = _services;

            HeartBeat::Zalbemex.DbTools.Plugins.HeartBeat.Plugin plugin = new HeartBeat::Zalbemex.DbTools.Plugins.HeartBeat.Plugin();
            plugin.Connection = Connection();
            using (SqlConnection own = new SqlConnection(_server.ConnectionString()))
            using (OnlineStatControl control = new OnlineStatControl(plugin))
            {
                own.Open();
                // @@SPID is a smallint, so ExecuteScalar returns a boxed short.
                short spid = (short)new SqlCommand("SELECT @@SPID", own).ExecuteScalar();

                control.RefreshProcesses();

                // The map is keyed by int, and a boxed short never equals a boxed int, hence the
                // (int) casts below.
                IDictionary bubbles = (IDictionary)typeof(OnlineStatControl).GetField("_spidToProcesses", Private).GetValue(control);
                Assert.True(bubbles.Contains((int)spid));
                string hint = (string)typeof(OnlineStatControl).GetMethod("GetHintByCircle", Private).Invoke(control, new object[] { bubbles[(int)spid], false });
                Assert.Contains("SELECT @@SPID", hint);
                // Closes the connection the plug-in opened for polling.
                plugin.NativeConnection.Close();
            }
        }
    }
}
