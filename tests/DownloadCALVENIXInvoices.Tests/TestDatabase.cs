using System;
using System.Linq;
using System.Security.Cryptography;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DownloadCALVENIXInvoices.Tests
{
    /// <summary>
    /// Rows for the tests, written straight into the databases that stubs/postgres creates.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// The CRM server that src/Database/CRM.sql adds, whose invoice database is "invoices".
        /// </summary>
        public static readonly Guid ServerId = new Guid("00000000-0000-0000-0000-000000000001");
        public const string Invoices = "invoices";

        static string ConnectionString(string database, string password)
        {
            return "Server=127.0.0.1;Database=" + database + ";User Id=" + database + ";Password=" + password;
        }

        /// <summary>
        /// Empties the invoice database and its archives, and leaves the CRM database as
        /// src/Database/CRM.sql makes it.
        /// </summary>
        public static void Reset()
        {
            Execute("crm", "TRUNCATE \"CRMServer\", \"CRMCustomer\"");
            for (int year = 2020; year <= DateTime.Now.Year; year++)
                Execute(Invoices + year, Truncate);
            Execute(Invoices, Truncate);
            Insert("crm", new Entity.CRMServer { CRMServerId = ServerId, ManagerSite = "localhost", ConnectionString = ConnectionString(Invoices, Invoices) });
        }

        const string Truncate = "TRUNCATE \"CRMIService\", \"CRMITemplateFile\", \"ListInvoiceGTGTOne\", \"ListInvoiceGTGTOneXML\", \"ListInvoiceGTGT\", \"ListInvoiceGTGTsXML\", \"ListInvoiceSale\", \"ListInvoiceSalesXML\", \"UsersCRMCustomer\"";

        static NpgsqlConnection Open(string database)
        {
            var connection = new NpgsqlConnection(ConnectionString(database, database.StartsWith(Invoices) ? Invoices : database));
            connection.Open();
            return connection;
        }

        static void Execute(string database, string sql)
        {
            using (var connection = Open(database))
            using (var command = new NpgsqlCommand(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts each row into the table named like its class, one column per set property.
        /// </summary>
        public static void Insert(string database, params object[] rows)
        {
            using (var connection = Open(database))
            {
                foreach (var row in rows)
                {
                    var properties = row.GetType().GetProperties().Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string) || p.PropertyType == typeof(byte[]))
                        .Where(p => p.GetValue(row) != null).ToList();
                    string sql = "INSERT INTO \"" + row.GetType().Name + "\" (" + string.Join(", ", properties.Select(p => "\"" + p.Name + "\""))
                        + ") VALUES (" + string.Join(", ", properties.Select(p => "@" + p.Name)) + ")";
                    using (var command = new NpgsqlCommand(sql, connection))
                    {
                        foreach (var p in properties)
                            command.Parameters.AddWithValue(p.Name, p.GetValue(row));
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// A stored password in the form SecurityMembership reads.
        /// </summary>
        public static string HashPassword(string password)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, 16, 1000))
                return Convert.ToBase64String(new byte[] { 0 }.Concat(pbkdf2.Salt).Concat(pbkdf2.GetBytes(32)).ToArray());
        }
    }
}
