/*
 * Tests of SampleEntities against a SQLite database that each test instance builds afresh from the
 * site's Sample.sql. Rows reads the Demoes set through a new context and renders each entity as a
 * pipe-joined string, so whole tables compare as string arrays. SiteTests reuses Root,
 * ConnectionString and Rows to reach the database of the running site.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.EntityClient;
using System.IO;
using System.Linq;
using RequiredBoundFieldDemo.DataAccess;
using Xunit;

namespace RequiredBoundFieldDemo.Tests
{
    public class SampleEntitiesTests
    {
        /// <summary>
        /// Four folders above the test binaries, the folder that holds src/ and the start script.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        /// <summary>
        /// Fields follow Rows:
        /// Id|RequiredText|RequiredInteger|RequiredDecimal|CreatedBy|CreateTime, with the time in
        /// the sortable "s" format.
        /// </summary>
        private static readonly string[] Sample = { "1|First|10|1.5|admin|2026-01-05T09:00:00", "2|Second|20|2.25|admin|2026-01-06T10:30:00",
            "3|Third|30|3.75|editor|2026-01-07T11:45:00" };
        private readonly string _connectionString;

        public SampleEntitiesTests()
        {
            // A fresh database built from the site's own Sample.sql.
            string path = Path.GetTempFileName();
            // A new temp file is empty, and SQLite treats it as an empty database; the whole
            // script runs as a single command.
            using (DbConnection connection = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + path;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(Root, "src/App_Data/Sample.sql"));
                command.ExecuteNonQuery();
            }
            _connectionString = ConnectionString(path);
        }

        public static string ConnectionString(string databasePath)
        {
            // This follows the shape EntityConnection parses: provider selects the
            // DbProviderFactory, and the quoted provider connection string stays one value despite
            // its own "=".
            return "provider=Mono.Data.Sqlite;provider connection string=\"Data Source=" + databasePath + "\"";
        }

        public static string[] Rows(string connectionString)
        {
            // A new context on every call, so this reads the table as it is now and not through
            // any earlier context.
            return new SampleEntities(connectionString).Demoes
                .Select(d => string.Join("|", d.Id, d.RequiredText, d.RequiredInteger, d.RequiredDecimal, d.CreatedBy, d.CreateTime.ToString("s"))).ToArray();
        }

        [Fact]
        public void DemoesListsTheSampleRows()
        {
            Assert.Equal(Sample, Rows(_connectionString));
        }

        [Fact]
        public void SaveChangesWritesOnlyTheChangedColumnsOfTheChangedRow()
        {
            SampleEntities entities = new SampleEntities(_connectionString);
            Demo demo = entities.Demoes.First(d => d.Id == 2);
            demo.RequiredText = "Changed";
            demo.RequiredInteger = 42;

            // Another writer changes a column that this context leaves alone.
            SampleEntities other = new SampleEntities(_connectionString);
            // A separate context loads row 2 and changes only RequiredDecimal, so its update
            // writes that one column.
            other.Demoes.First(d => d.Id == 2).RequiredDecimal = 9.5m;
            Assert.Equal(1, other.SaveChanges());

            // Only RequiredText and RequiredInteger are written, so the 9.5 written by the other
            // context survives; the second save returns 0 because the first cleared the change
            // lists.
            Assert.Equal(1, entities.SaveChanges());
            Assert.Equal(0, entities.SaveChanges());
            Assert.Equal(new[] { Sample[0], "2|Changed|42|9.5|admin|2026-01-06T10:30:00", Sample[2] }, Rows(_connectionString));
        }

        [Fact]
        public void AddToDemoesInsertsARow()
        {
            // The same test through the constructor that takes an EntityConnection.
            SampleEntities entities = new SampleEntities(new EntityConnection(_connectionString));
            entities.AddToDemoes(Demo.CreateDemo(4, "Fourth", 40, 4.5m, "tester", new DateTime(2026, 2, 1)));
            Assert.Equal(1, entities.SaveChanges());
            Assert.Equal(Sample.Concat(new[] { "4|Fourth|40|4.5|tester|2026-02-01T00:00:00" }), Rows(_connectionString));
        }

        [Fact]
        public void RequiredTextRefusesNull()
        {
            // CreateDemo must reject a null RequiredText with ConstraintException before anything
            // is saved.
            Assert.Throws<ConstraintException>(() => Demo.CreateDemo(5, null, 1, 1m, "tester", DateTime.Now));
        }
    }
}
