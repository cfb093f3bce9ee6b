// Stand-in for Telerik OpenAccess ORM, which no registry here serves, and for the SQL Server that
// UGAttendanceModel is set to: a small working context over SQLite (Mono.Data.Sqlite) with only the
// members that UGAttendanceModel uses. The mapping is the plain XML of the embedded .rlinq resource;
// Backend and ProviderName are kept as the model sets them, and SQLite is used whatever they say.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using Telerik.OpenAccess.Metadata;

namespace Telerik.OpenAccess
{
    public class BackendConfiguration
    {
        public string Backend { get; set; }
        public string ProviderName { get; set; }
    }

    /// <summary>
    /// The key of one stored object: its type's full name and the value of its key property.
    /// </summary>
    public class ObjectKey
    {
        public ObjectKey(string typeName, object id)
        {
            TypeName = typeName;
            Id = id;
        }

        public string TypeName { get; private set; }
        public object Id { get; private set; }
    }

    public interface IUnitOfWork : IDisposable
    {
        void Add(object item);
        void Delete(object item);
        void SaveChanges();
        void ClearChanges();
        IQueryable<T> GetAll<T>();
        T GetObjectByKey<T>(ObjectKey objectKey);
    }

    /// <summary>
    /// Loads every mapped table on first use, with the objects of a join table's two lists the same
    /// instances; SaveChanges writes added and deleted objects and the pairs added to or removed
    /// from those lists. Changed fields of stored objects are not written.
    /// </summary>
    public class OpenAccessContext : IDisposable
    {
        private readonly string _connectionString;
        private readonly MetadataSource _metadata;
        private readonly List<object> _added = new List<object>();
        private readonly List<object> _deleted = new List<object>();
        private Dictionary<Type, List<object>> _stored;
        private HashSet<Tuple<JoinMapping, bool, object, object>> _pairs;

        /// <param name="connection">A connection string's name in the config file, or the string itself.</param>
        public OpenAccessContext(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
        {
            var setting = ConfigurationManager.ConnectionStrings[connection];
            _connectionString = setting != null ? setting.ConnectionString : connection;
            _metadata = metadataSource;
        }

        public void Add(object item)
        {
            _added.Add(item);
        }

        public void Delete(object item)
        {
            _deleted.Add(item);
        }

        public IQueryable<T> GetAll<T>()
        {
            Load();
            return _stored[typeof(T)].Cast<T>().AsQueryable();
        }

        /// <summary>
        /// The stored object of that key, or the default of T when there is none.
        /// </summary>
        public T GetObjectByKey<T>(ObjectKey objectKey)
        {
            var key = _metadata.Classes.Single(c => c.Type.FullName == objectKey.TypeName).Key;
            var id = Convert.ChangeType(objectKey.Id, key.PropertyType);
            return GetAll<T>().AsEnumerable().FirstOrDefault(o => id.Equals(key.GetValue(o)));
        }

        public void ClearChanges()
        {
            _added.Clear();
            _deleted.Clear();
            _stored = null;
        }

        public void SaveChanges()
        {
            Load();
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var item in _added)
                {
                    var map = _metadata.Classes.Single(c => c.Type == item.GetType());
                    var columns = map.Fields.ToList();
                    if (!Equals(map.Key.GetValue(item), Activator.CreateInstance(map.Key.PropertyType)))
                        columns.Add(map.Key);
                    var sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2}); SELECT last_insert_rowid();", map.Table,
                        string.Join(", ", columns.Select(c => c.Name)), string.Join(", ", columns.Select((c, i) => "@p" + i)));
                    var id = Command(connection, sql, columns.Select(c => c.GetValue(item)).ToArray()).ExecuteScalar();
                    map.Key.SetValue(item, Convert.ChangeType(id, map.Key.PropertyType));
                    _stored[map.Type].Add(item);
                }

                var pairs = Pairs();
                WritePairs(connection, "DELETE FROM {0} WHERE {1} = @p0 AND {2} = @p1", _pairs.Except(pairs));
                WritePairs(connection, "INSERT OR IGNORE INTO {0} ({1}, {2}) VALUES (@p0, @p1)", pairs.Except(_pairs));
                foreach (var item in _deleted)
                {
                    var map = _metadata.Classes.Single(c => c.Type == item.GetType());
                    Command(connection, string.Format("DELETE FROM {0} WHERE {1} = @p0", map.Table, map.Key.Name), map.Key.GetValue(item)).ExecuteNonQuery();
                    _stored[map.Type].Remove(item);
                }
                transaction.Commit();
            }
            _added.Clear();
            _deleted.Clear();
            _pairs = Pairs();
        }

        public void Dispose()
        {
            ClearChanges();
        }

        private void Load()
        {
            if (_stored != null)
                return;
            var stored = new Dictionary<Type, List<object>>();
            using (var connection = Open())
            {
                foreach (var map in _metadata.Classes)
                {
                    var objects = stored[map.Type] = new List<object>();
                    using (var reader = Command(connection, "SELECT * FROM " + map.Table).ExecuteReader())
                        while (reader.Read())
                        {
                            var item = Activator.CreateInstance(map.Type);
                            foreach (var property in map.Fields.Concat(new[] { map.Key }))
                            {
                                var value = reader[property.Name];
                                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                                property.SetValue(item, value is DBNull ? null : Convert.ChangeType(value, type));
                            }
                            objects.Add(item);
                        }
                }
                foreach (var join in _metadata.Joins)
                    using (var reader = Command(connection, string.Format("SELECT {0}, {1} FROM {2}", join.Left.Key.Name, join.Right.Key.Name, join.Table)).ExecuteReader())
                        while (reader.Read())
                        {
                            var left = stored[join.Left.Type].Single(o => join.Left.Key.GetValue(o).Equals(reader[0]));
                            var right = stored[join.Right.Type].Single(o => join.Right.Key.GetValue(o).Equals(reader[1]));
                            List(join.LeftList, left).Add(right);
                            List(join.RightList, right).Add(left);
                        }
            }
            _stored = stored;
            _pairs = Pairs();
        }

        /// <summary>
        /// The pairs that each side's list holds now, marked by side, leaving out deleted objects.
        /// </summary>
        private HashSet<Tuple<JoinMapping, bool, object, object>> Pairs()
        {
            var pairs = new HashSet<Tuple<JoinMapping, bool, object, object>>();
            foreach (var join in _metadata.Joins)
            {
                foreach (var left in _stored[join.Left.Type])
                    foreach (var right in List(join.LeftList, left))
                        pairs.Add(Tuple.Create(join, true, left, right));
                foreach (var right in _stored[join.Right.Type])
                    foreach (var left in List(join.RightList, right))
                        pairs.Add(Tuple.Create(join, false, left, right));
            }
            pairs.RemoveWhere(p => _deleted.Contains(p.Item3) || _deleted.Contains(p.Item4));
            return pairs;
        }

        private static void WritePairs(SqliteConnection connection, string sql, IEnumerable<Tuple<JoinMapping, bool, object, object>> pairs)
        {
            foreach (var pair in pairs.Select(p => Tuple.Create(p.Item1, p.Item3, p.Item4)).Distinct())
            {
                var join = pair.Item1;
                Command(connection, string.Format(sql, join.Table, join.Left.Key.Name, join.Right.Key.Name),
                    join.Left.Key.GetValue(pair.Item2), join.Right.Key.GetValue(pair.Item3)).ExecuteNonQuery();
            }
        }

        private static IList List(PropertyInfo list, object item)
        {
            return (IList)list.GetValue(item);
        }

        private SqliteConnection Open()
        {
            var connection = new SqliteConnection(_connectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }
    }
}

namespace Telerik.OpenAccess.Metadata
{
    public class MetadataSource
    {
        internal readonly List<ClassMapping> Classes = new List<ClassMapping>();
        internal readonly List<JoinMapping> Joins = new List<JoinMapping>();
    }

    /// <summary>
    /// Reads a mapping such as
    /// &lt;class name="N.Meeting" table="Meeting" key="MeetingId" fields="Speaker ..."/&gt; and
    /// &lt;join table="MeetingMember" left="N.Meeting" leftList="Members" right="N.Member" rightList="Meetings"/&gt;,
    /// whose columns are named as the properties and, in a join table, as the two keys.
    /// </summary>
    public class XmlMetadataSource : MetadataSource
    {
        /// <summary>
        /// Reads the resource of that name from the assembly that calls this.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmlMetadataSource FromAssemblyResource(string resourceName)
        {
            var assembly = Assembly.GetCallingAssembly();
            var source = new XmlMetadataSource();
            XElement mapping;
            using (var stream = assembly.GetManifestResourceStream(resourceName))
                mapping = XElement.Load(stream);
            foreach (var element in mapping.Elements("class"))
            {
                var type = assembly.GetType((string)element.Attribute("name"), true);
                source.Classes.Add(new ClassMapping
                {
                    Type = type,
                    Table = (string)element.Attribute("table"),
                    Key = type.GetProperty((string)element.Attribute("key")),
                    Fields = ((string)element.Attribute("fields")).Split(' ').Select(type.GetProperty).ToArray()
                });
            }
            foreach (var element in mapping.Elements("join"))
            {
                var left = source.Classes.Single(c => c.Type.FullName == (string)element.Attribute("left"));
                var right = source.Classes.Single(c => c.Type.FullName == (string)element.Attribute("right"));
                source.Joins.Add(new JoinMapping
                {
                    Table = (string)element.Attribute("table"),
                    Left = left,
                    LeftList = left.Type.GetProperty((string)element.Attribute("leftList")),
                    Right = right,
                    RightList = right.Type.GetProperty((string)element.Attribute("rightList"))
                });
            }
            return source;
        }
    }

    internal class ClassMapping
    {
        public Type Type;
        public string Table;
        public PropertyInfo Key;
        public PropertyInfo[] Fields;
    }

    internal class JoinMapping
    {
        public string Table;
        public ClassMapping Left, Right;
        public PropertyInfo LeftList, RightList;
    }
}

namespace Telerik.OpenAccess.Metadata.Fluent
{
    /// <summary>
    /// Only so that the model's using of this namespace resolves; the stand-in maps through XML alone.
    /// </summary>
    internal class Unused
    {
    }
}
