/*
 * Unit checks of shared building blocks that need no running device: AES round trips, the SQLite
 * wrapper, translation lookup and logging. DBSQLiteTests gives each test its own temporary folder
 * and deletes it in Dispose, which xUnit calls after every test on a fresh class instance. The
 * SQLite checks also show that failed statements come back as -1 or null, and the logging check
 * shows that badly formed messages still reach the log.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using SharedClasses;
using SharedClasses.Database;
using SharedClasses.Properties;
using SharedClasses.Router;
using Xunit;

namespace Tests
{
    public class AesCryptorTests
    {
        /// <summary>
        /// The receiver builds its cryptor from the sender's key, as a TL connection does.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(16)]
        [InlineData(5000)]
        public void DecryptGivesBackWhatWasEncrypted(int length)
        {
            var data = new byte[length];
            // Seeding Random with the length makes each case's data the same on every run.
            new Random(length).NextBytes(data);
            using (var sender = new AesCryptor())
            using (var receiver = new AesCryptor(sender.CFBKey()))
            {
                // Worked sizes: 0 bytes give 16 + 16 = 32, 16 bytes give 16 + 32 = 48, and 5000
                // bytes give 16 + 313 × 16 = 5024, since data that fills its blocks still gets a
                // whole block of padding.
                byte[] message = sender.Encrypt(data);

                // IV, then whole blocks with at least one byte of padding.
                Assert.Equal(16 + (length / 16 + 1) * 16, message.Length);
                Assert.Equal(data, receiver.Decrypt(message));
            }
        }
    }

    public class DBSQLiteTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test, so no test sees another's database file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "db test " + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StoresAndQueriesWithParameters()
        {
            Directory.CreateDirectory(folder);
            using (var db = new DBSQLite(Path.Combine(folder, "test.db")))
            {
                Assert.False(db.TableExists("Shares"));
                // CREATE TABLE affects no rows, so Execute returns 0; the INSERT below affects one
                // row and returns 1.
                Assert.Equal(0, db.Execute("CREATE TABLE Shares (Name varchar(30), Permissions int, Data blob)"));
                Assert.True(db.TableExists("Shares"));

                IDbCommand insert = db.CreateCommand("INSERT INTO Shares (Name, Permissions, Data) VALUES (@Name, @Permissions, @Data)");
                // A quote, a semicolon and a double quote in the value must come back unchanged,
                // which bound parameters keep out of the SQL text.
                db.AddParam(insert, "@Name", "it's; a \"name\"");
                db.AddParam(insert, "@Permissions", 7);
                db.AddParam(insert, "@Data", new byte[] { 1, 2, 3 });
                Assert.Equal(1, db.Execute(insert));

                IDbCommand select = db.CreateCommand("SELECT Name, Permissions, Data FROM Shares WHERE Permissions = @Permissions");
                db.AddParam(select, "@Permissions", 7);
                DataTable table = db.Query(select);

                Assert.Single(table.Rows);
                Assert.Equal("it's; a \"name\"", table.Rows[0]["Name"].ToString());
                // Compared as text so the check does not depend on the integer type the column
                // comes back as.
                Assert.Equal("7", table.Rows[0]["Permissions"].ToString());
                Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])table.Rows[0]["Data"]);
                // SQLite returns count(*) as a 64-bit integer, hence 1L.
                Assert.Equal(1L, db.ExecuteScalar(db.CreateCommand("SELECT count(*) FROM Shares")));
            }
        }

        [Fact]
        public void FailuresAreReturnedNotThrown()
        {
            Directory.CreateDirectory(folder);
            using (var db = new DBSQLite(Path.Combine(folder, "test.db")))
            {
                // A statement against a missing table gives -1 from Execute and null from Query
                // and ExecuteScalar, with no exception.
                Assert.Equal(-1, db.Execute("INSERT INTO Missing VALUES (1)"));
                Assert.Null(db.Query(db.CreateCommand("SELECT * FROM Missing")));
                Assert.Null(db.ExecuteScalar(db.CreateCommand("SELECT x FROM Missing")));
            }
        }
    }

    public class TranslationGetterTests
    {
        [Fact]
        public void FallsBackToEnglishThenToTheKey()
        {
            // German has its own text; French falls back to English; an unknown key comes back as
            // itself.
            Assert.Equal("Abbrechen", TranslationGetter.Get("Cancel", "de"));
            Assert.Equal("Cancel", TranslationGetter.Get("Cancel", "fr"));
            Assert.Equal("No such text", TranslationGetter.Get("No such text", "de"));
        }
    }

    public class LoggingTests
    {
        [Fact]
        public void MessagesThatDoNotFitTheirArgumentsAreStillLogged()
        {
            // The log is shared across tests, so a fresh marker picks out only this test's lines.
            string marker = Guid.NewGuid().ToString("N");

            // The format names {1} with only one argument and has an unbalanced brace; the line is
            // still written and keeps the argument.
            Logging.LogError("{1} broken {" + marker, "only one");
            // With no arguments the text is kept as given, placeholder included.
            Logging.LogDebug("{0} raw " + marker);
            Logging.LogError(new InvalidOperationException(marker), "failed");

            string[] lines = Logging.ReadLog().Split('\n').Where(l => l.Contains(marker)).ToArray();
            Assert.Equal(3, lines.Length);
            Assert.Contains("only one", lines[0]);
            Assert.Contains("{0} raw", lines[1]);
            Assert.Contains("failed: System.InvalidOperationException", lines[2]);
        }
    }
}
