/*
 * Tests the VELREVIK database controller. It checks how connection strings are built and that
 * connecting creates the VELREVIK database with its tables on the SQL Server the SqlServer helper
 * starts. It also checks how the controller fails against a server that refuses connections:
 * connecting wraps the error, while running a command passes the SqlException on.
 */
using System;
using System.Data.SqlClient;
using VELREVIK.Control;
using VELREVIK.Model;
using Xunit;

namespace Tests.VELREVIKControl
{
    public class DatabaseControllerTests
    {
        // No SQL Server listens on port 1 here, so every connection is refused.
        private static readonly DatabaseInformation Unreachable = new DatabaseInformation("sa", "pw", "127.0.0.1,1", false, 2);

        [Fact]
        public void ConnectionNamesTheDatabaseOnlyWhenAsked()
        {
            // With true, the string names the VELREVIK database; with false it names none.
            Assert.Equal("user id=sa;password=pw;server=127.0.0.1,1;database=VELREVIK;connection timeout=2", DatabaseController.GetConnection(Unreachable, true).ConnectionString);
            // A trusted connection drops the password, and with no timeout given the string gets
            // 30.
            Assert.Equal("user id=u;Trusted_Connection=True;server=srv;connection timeout=30", DatabaseController.GetConnection(new DatabaseInformation("u", "secret", "srv", true), false).ConnectionString);
        }

        [Fact]
        public void ConnectCreatesTheDatabaseAndItsTables()
        {
            SqlServer.Start();
            var server = new DatabaseInformation(SqlServer.User, SqlServer.Password, SqlServer.Name, false, 10);
            // This one call creates the database and all five tables checked below.
            var connection = DatabaseController.ConnectToDatabase(server, false);
            Assert.True(DatabaseController.CheckDatabaseExists(server));
            Assert.All(new[] { "Plugins", "Config", "Schedules", "Company", "ExtendedStorage" }, table => Assert.True(DatabaseController.DoesTableExist("VELREVIK", table)));
            var insert = new SqlCommand("INSERT INTO [ExtendedStorage] ([Key], [Value]) VALUES (@key, @value)", connection);
            insert.Parameters.AddWithValue("@key", "k");
            insert.Parameters.AddWithValue("@value", "stored");
            DatabaseController.ExecuteSqlCommand(insert);
            var select = new SqlCommand("SELECT [Value] FROM [ExtendedStorage] WHERE [Key] = @key", connection);
            select.Parameters.AddWithValue("@key", "k");
            // The stored value comes back through ExecuteSqlScalar with a parameterized query.
            Assert.Equal("stored", DatabaseController.ExecuteSqlScalar(select));
            // the other tests connect afresh
            DatabaseController.ClearCache();
        }

        [Fact]
        public void ConnectToUnreachableServerThrowsWhenNotHandled()
        {
            // The SqlException is wrapped in a plain Exception with a fixed message.
            // CanConnectToDatabase also throws, rather than returning false, when its second
            // argument is false.
            var ex = Assert.Throws<Exception>(() => DatabaseController.ConnectToDatabase(Unreachable, false));
            Assert.Equal("Could not connect to database", ex.Message);
            Assert.IsType<SqlException>(ex.InnerException);
            Assert.Throws<Exception>(() => DatabaseController.CanConnectToDatabase(Unreachable, false));
        }

        [Fact]
        public void CommandOnUnreachableServerFailsAndLeavesConnectionClosed()
        {
            var command = new SqlCommand("SELECT 1", DatabaseController.GetConnection(Unreachable, true));
            Assert.Throws<SqlException>(() => DatabaseController.ExecuteSqlScalar(command));
            // The command's connection is closed after the failure.
            Assert.Equal(System.Data.ConnectionState.Closed, command.Connection.State);
            // CheckDatabaseExists also lets the SqlException through unwrapped.
            Assert.Throws<SqlException>(() => DatabaseController.CheckDatabaseExists(Unreachable));
        }
    }
}
