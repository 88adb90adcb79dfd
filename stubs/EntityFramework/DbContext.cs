// Stand-in for Entity Framework 6 (EntityFramework.dll), written from this project's callers only.
// Entity Framework 6 and SQL Server can't run here, and no PostgreSQL provider for it is served:
// a context opens its connection string with Npgsql, and each DbSet<T> reads the rows of the
// table named like T (columns named like T's properties) once, then answers LINQ in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using Npgsql;

namespace System.Data.Entity
{
    public class DbContext : IDisposable
    {
        private readonly string _connectionString;

        /// <summary>
        /// In this stub the argument goes straight to Npgsql as a connection string. Entity
        /// Framework would first try it as a name among the configured connection strings.
        /// </summary>
        public DbContext(string nameOrConnectionString)
        {
            _connectionString = nameOrConnectionString;
            foreach (var property in GetType().GetProperties())
            {
                if (!property.PropertyType.IsGenericType || property.PropertyType.GetGenericTypeDefinition() != typeof(DbSet<>)) continue;
                var set = Activator.CreateInstance(property.PropertyType, true);
                ((IDbSetSource)set).Context = this;
                property.SetValue(this, set);
            }
        }

        internal List<T> Read<T>() where T : new()
        {
            var rows = new List<T>();
            using (var connection = new NpgsqlConnection(_connectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand("SELECT * FROM \"" + typeof(T).Name + "\"", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new T();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            var property = typeof(T).GetProperty(reader.GetName(i));
                            if (property == null || reader.IsDBNull(i)) continue;
                            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            var value = reader.GetValue(i);
                            property.SetValue(row, type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// This is empty in this stub, while Entity Framework's Dispose releases the context's
        /// connection.
        /// </summary>
        public void Dispose()
        {
        }
    }

    internal interface IDbSetSource
    {
        DbContext Context { set; }
    }

    public class DbSet<TEntity> : IQueryable<TEntity>, IDbSetSource where TEntity : class, new()
    {
        private DbContext _context;
        private IQueryable<TEntity> _rows;

        protected DbSet()
        {
        }

        DbContext IDbSetSource.Context { set { _context = value; } }

        private IQueryable<TEntity> Rows
        {
            get { return _rows ?? (_rows = _context.Read<TEntity>().AsQueryable()); }
        }

        public Type ElementType { get { return typeof(TEntity); } }
        public Expression Expression { get { return Rows.Expression; } }
        public IQueryProvider Provider { get { return Rows.Provider; } }
        public IEnumerator<TEntity> GetEnumerator() { return Rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class DbFunctions
    {
        /// <summary>
        /// Called directly, this stub returns the date part, whereas Entity Framework's version
        /// throws when used outside a LINQ to Entities query.
        /// </summary>
        public static DateTime? TruncateTime(DateTime? dateValue)
        {
            return dateValue?.Date;
        }
    }
}

namespace System.Data.Entity.Core.EntityClient
{
    public class EntityConnectionStringBuilder : DbConnectionStringBuilder
    {
        public EntityConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ProviderConnectionString
        {
            get { return (string)this["provider connection string"]; }
        }
    }
}
