using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace Zalbemex.DbTools.Tests.SqlServer
{
    public class SqlServerStandInTests : IClassFixture<SqlServerStandIn>
    {
        // OnlineStatControl's query text (006, LockLogger/Controls/OnlineStat).
        private const string ReadProcesses = "SELECT spid, kpid, blocked, CAST(waittime AS BIGINT) as waittime, lastwaittype, waitresource, dbid, uid, CAST(cpu / 1000 AS BIGINT) as cpu, CAST(physical_io AS BIGINT) as physical_io, memusage, login_time , last_batch , ecid , CAST(open_tran AS BIGINT) as open_tran, status, hostname, program_name, hostprocess, cmd, nt_domain, nt_username, net_address, net_library, loginame, stmt_start, stmt_end FROM master.dbo.sysprocesses where hostprocess <> '' AND program_name <> 'Zalbemex.SqlTools.DeadlockDetector'";

        private readonly SqlServerStandIn _server;

        public SqlServerStandInTests(SqlServerStandIn server)
        {
            _server = server;
            _server.Start();
        }

        [Fact]
        public void UnknownTableGivesInvalidObjectName()
        {
            using (SqlConnection conn = new SqlConnection(_server.ConnectionString()))
            {
                conn.Open();
                SqlException e = Assert.Throws<SqlException>(() => new SqlCommand("SELECT * FROM dbo._NoSuchTable", conn).ExecuteScalar());
                Assert.Equal(208, e.Number);
            }
        }

        [Fact]
        public void OwnSessionsAppearInSysprocessesAsOnlineStatReadsThem()
        {
            using (SqlConnection conn = new SqlConnection(_server.ConnectionString()))
            using (SqlConnection other = new SqlConnection(_server.ConnectionString("monitor", "msdb")))
            {
                conn.Open();
                other.Open();
                short spid = (short)new SqlCommand("SELECT @@SPID", conn).ExecuteScalar();
                short otherSpid = (short)new SqlCommand("SELECT @@SPID", other).ExecuteScalar();
                new SqlCommand("BEGIN TRAN", conn).ExecuteNonQuery();

                DataTable table = new DataTable();
                new SqlDataAdapter(ReadProcesses, conn).Fill(table);

                // The same unboxing as OnlineStatControl's refresh.
                DataRow own = table.Rows.Cast<DataRow>().Single(r => (short)r["spid"] == spid);
                Assert.Equal(0, (short)own["blocked"]);
                Assert.True((long)own["cpu"] + (long)own["physical_io"] + (long)own["waittime"] >= 0);
                Assert.Equal(1L, (long)own["open_tran"]);
                Assert.Equal("sa", own["loginame"]);
                DataRow second = table.Rows.Cast<DataRow>().Single(r => (short)r["spid"] == otherSpid);
                Assert.Equal("monitor", second["loginame"]);
                Assert.Equal((short)4, second["dbid"]);

                // Without sysadmin a login sees only its own session.
                Assert.Equal(1, (int)new SqlCommand("SELECT COUNT(*) FROM master.dbo.sysprocesses", other).ExecuteScalar());
            }
        }
    }
}
