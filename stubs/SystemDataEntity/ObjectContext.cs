// Stand-in for System.Data.Objects.ObjectContext and ObjectSet from System.Data.Entity. An entity
// set is a table, its [EdmScalarProperty] properties are the columns and EntityKeyProperty marks
// the key; every value goes into the SQL as a parameter.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.EntityClient;
using System.Data.Objects.DataClasses;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace System.Data.Objects
{
    public class ObjectContextOptions
    {
        /// <summary>
        /// LazyLoadingEnabled is stored here but nothing in this stub reads it, while in Entity
        /// Framework it decides whether navigation properties load on first access.
        /// </summary>
        public bool LazyLoadingEnabled { get; set; }
    }

    // Each enumeration reads the table anew; the context tracks the entities it yields.
    public class ObjectSet<TEntity> : IEnumerable<TEntity> where TEntity : class
    {
        private readonly ObjectContext _context;
        private readonly string _entitySetName;

        internal ObjectSet(ObjectContext context, string entitySetName)
        {
            _context = context;
            _entitySetName = entitySetName;
        }

        /// <summary>
        /// This set is only IEnumerable, unlike the real ObjectSet, which is IQueryable and turns
        /// LINQ into SQL: here every enumeration runs a full SELECT and builds new instances, so a
        /// filter such as First runs in memory, and two reads of one key give two tracked objects
        /// rather than the one instance Entity Framework returns.
        /// </summary>
        public IEnumerator<TEntity> GetEnumerator()
        {
            return _context.Load<TEntity>(_entitySetName).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ObjectContext : IDisposable
    {
        private readonly EntityConnection _connection;
        private readonly List<StructuralObject> _added = new List<StructuralObject>();
        private readonly List<StructuralObject> _loaded = new List<StructuralObject>();

        public ObjectContext(string connectionString, string defaultContainerName)
            : this(new EntityConnection(connectionString), defaultContainerName)
        {
        }

        /// <summary>
        /// defaultContainerName is ignored here, whereas the real ObjectContext keeps it as
        /// DefaultContainerName.
        /// </summary>
        public ObjectContext(EntityConnection connection, string defaultContainerName)
        {
            _connection = connection;
            ContextOptions = new ObjectContextOptions();
        }

        public ObjectContextOptions ContextOptions { get; private set; }

        public ObjectSet<TEntity> CreateObjectSet<TEntity>(string entitySetName) where TEntity : class
        {
            return new ObjectSet<TEntity>(this, entitySetName);
        }

        public void AddObject(string entitySetName, object entity)
        {
            StructuralObject added = (StructuralObject)entity;
            added.EntitySetName = entitySetName;
            _added.Add(added);
        }

        /// <summary>
        /// Inserts the added entities and updates the changed columns of the loaded ones by their
        /// key; returns the number of rows written.
        /// </summary>
        public int SaveChanges()
        {
            // No transaction wraps these statements, so rows written before a failing statement
            // stay written, while the real SaveChanges runs all of them in one transaction.
            int written = 0;
            using (DbConnection connection = _connection.OpenStoreConnection())
            {
                foreach (StructuralObject entity in _added)
                {
                    PropertyInfo[] columns = Columns(entity.GetType());
                    written += Execute(connection,
                        "INSERT INTO " + entity.EntitySetName + " (" + string.Join(", ", columns.Select(c => c.Name)) + ") VALUES (" +
                        string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")",
                        columns.Select(c => c.GetValue(entity, null)));
                }
                foreach (StructuralObject entity in _loaded)
                {
                    PropertyInfo[] columns = Columns(entity.GetType());
                    PropertyInfo[] changed = columns.Where(c => entity.ChangedProperties.Contains(c.Name)).ToArray();
                    if (changed.Length == 0)
                    {
                        continue;
                    }
                    PropertyInfo key = columns.First(c => c.GetCustomAttribute<EdmScalarPropertyAttribute>().EntityKeyProperty);
                    written += Execute(connection,
                        "UPDATE " + entity.EntitySetName + " SET " + string.Join(", ", changed.Select((c, i) => c.Name + " = @p" + i)) +
                        " WHERE " + key.Name + " = @p" + changed.Length,
                        changed.Select(c => c.GetValue(entity, null)).Concat(new[] { key.GetValue(entity, null) }));
                }
            }
            _loaded.AddRange(_added);
            _added.Clear();
            _loaded.ForEach(entity => entity.ChangedProperties.Clear());
            return written;
        }

        /// <summary>
        /// Connections are opened and closed in each call, so the context holds none.
        /// </summary>
        public void Dispose()
        {
        }

        internal List<TEntity> Load<TEntity>(string entitySetName)
        {
            PropertyInfo[] columns = Columns(typeof(TEntity));
            List<TEntity> entities = new List<TEntity>();
            using (DbConnection connection = _connection.OpenStoreConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT " + string.Join(", ", columns.Select(c => c.Name)) + " FROM " + entitySetName;
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        StructuralObject entity = (StructuralObject)Activator.CreateInstance(typeof(TEntity));
                        for (int i = 0; i < columns.Length; i++)
                        {
                            columns[i].SetValue(entity, Convert.ChangeType(reader.GetValue(i), columns[i].PropertyType, CultureInfo.InvariantCulture), null);
                        }
                        entity.ChangedProperties.Clear();
                        entity.EntitySetName = entitySetName;
                        _loaded.Add(entity);
                        entities.Add((TEntity)(object)entity);
                    }
                }
            }
            return entities;
        }

        private static PropertyInfo[] Columns(Type entityType)
        {
            return entityType.GetProperties().Where(p => p.IsDefined(typeof(EdmScalarPropertyAttribute), true)).ToArray();
        }

        private static int Execute(DbConnection connection, string sql, IEnumerable<object> values)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (object value in values)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + command.Parameters.Count;
                    parameter.Value = value;
                    command.Parameters.Add(parameter);
                }
                return command.ExecuteNonQuery();
            }
        }
    }
}
