// Stand-in for the PlayerIO client SDK and the game's server behind it (the server is not rebuilt).
// The client side keeps the SDK's shape (DatabaseObject, DatabaseArray, Message, PlayerIOError,
// PlayerIO.Authenticate, Client.BigDB, Client.Multiplayer, Connection); the server side is
// LocalServer, an in-memory store of objects by table and key and a set of rooms that record what
// they are sent. Requests answer through their callbacks at once, before the call returns.
// Everything handed to or returned by the server is a copy, so a caller's later change is not a
// save.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PlayerIOClient
{
    public delegate void Callback<T>(T value);

    public enum ErrorCode
    {
        GeneralError,
        InvalidAuth,
        InvalidBigDBKey,
        UnknownIndex,
        KeyAlreadyUsed,
        UnknownRoom,
    }

    /// <summary>
    /// An error answered by the server.
    /// </summary>
    public class PlayerIOError : Exception
    {
        public PlayerIOError(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; private set; }

        public override string ToString()
        {
            return ErrorCode + ": " + Message;
        }
    }

    /// <summary>
    /// A stored object: typed values by property name, in the order they were first set. Objects
    /// loaded from the server know their Table and Key; new ones have neither.
    /// </summary>
    public class DatabaseObject
    {
        private readonly List<string> _order = new List<string>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public DatabaseObject()
        {
        }

        public string Table { get; internal set; }

        public string Key { get; internal set; }

        public int Count
        {
            get { return _order.Count; }
        }

        public IEnumerable<string> Keys
        {
            get { return _order.ToArray(); }
        }

        public bool Contains(string propertyExpression)
        {
            return _values.ContainsKey(propertyExpression);
        }

        public DatabaseObject Remove(string propertyExpression)
        {
            if (_values.Remove(propertyExpression))
            {
                _order.Remove(propertyExpression);
            }
            return this;
        }

        public DatabaseObject Set(string propertyExpression, string value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, int value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, long value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, bool value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, float value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, double value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, DateTime value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, DatabaseObject value) { return SetValue(propertyExpression, value); }
        public DatabaseObject Set(string propertyExpression, DatabaseArray value) { return SetValue(propertyExpression, value); }

        public string GetString(string propertyExpression)
        {
            return Convert<string>(propertyExpression, Get(propertyExpression));
        }

        public string GetString(string propertyExpression, string defaultValue)
        {
            return Contains(propertyExpression) ? GetString(propertyExpression) : defaultValue;
        }

        public int GetInt(string propertyExpression)
        {
            return Convert<int>(propertyExpression, Get(propertyExpression));
        }

        public int GetInt(string propertyExpression, int defaultValue)
        {
            return Contains(propertyExpression) ? GetInt(propertyExpression) : defaultValue;
        }

        public long GetLong(string propertyExpression)
        {
            return Convert<long>(propertyExpression, Get(propertyExpression));
        }

        public long GetLong(string propertyExpression, long defaultValue)
        {
            return Contains(propertyExpression) ? GetLong(propertyExpression) : defaultValue;
        }

        public bool GetBool(string propertyExpression)
        {
            return Convert<bool>(propertyExpression, Get(propertyExpression));
        }

        public bool GetBool(string propertyExpression, bool defaultValue)
        {
            return Contains(propertyExpression) ? GetBool(propertyExpression) : defaultValue;
        }

        public float GetFloat(string propertyExpression)
        {
            return Convert<float>(propertyExpression, Get(propertyExpression));
        }

        public float GetFloat(string propertyExpression, float defaultValue)
        {
            return Contains(propertyExpression) ? GetFloat(propertyExpression) : defaultValue;
        }

        public double GetDouble(string propertyExpression)
        {
            return Convert<double>(propertyExpression, Get(propertyExpression));
        }

        public double GetDouble(string propertyExpression, double defaultValue)
        {
            return Contains(propertyExpression) ? GetDouble(propertyExpression) : defaultValue;
        }

        public DateTime GetDateTime(string propertyExpression)
        {
            return Convert<DateTime>(propertyExpression, Get(propertyExpression));
        }

        public DateTime GetDateTime(string propertyExpression, DateTime defaultValue)
        {
            return Contains(propertyExpression) ? GetDateTime(propertyExpression) : defaultValue;
        }

        /// <summary>
        /// The sub-object, or null when the property is missing.
        /// </summary>
        public DatabaseObject GetObject(string propertyExpression)
        {
            return Contains(propertyExpression) ? Convert<DatabaseObject>(propertyExpression, _values[propertyExpression]) : null;
        }

        /// <summary>
        /// The array, or null when the property is missing.
        /// </summary>
        public DatabaseArray GetArray(string propertyExpression)
        {
            return Contains(propertyExpression) ? Convert<DatabaseArray>(propertyExpression, _values[propertyExpression]) : null;
        }

        /// <summary>
        /// A deep copy that belongs to no table.
        /// </summary>
        public DatabaseObject Copy()
        {
            DatabaseObject copy = new DatabaseObject();
            foreach (string key in _order)
            {
                copy.SetValue(key, CopyValue(_values[key]));
            }
            return copy;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("{");
            for (int i = 0; i < _order.Count; i++)
            {
                builder.Append(i == 0 ? "" : ", ").Append(_order[i]).Append('=').Append(FormatValue(_values[_order[i]]));
            }
            return builder.Append('}').ToString();
        }

        internal object GetObjectValue(string propertyExpression)
        {
            return _values[propertyExpression];
        }

        private object Get(string propertyExpression)
        {
            object value;
            if (!_values.TryGetValue(propertyExpression, out value))
            {
                throw new KeyNotFoundException("DatabaseObject has no property '" + propertyExpression + "'");
            }
            return value;
        }

        /// <summary>
        /// A null value removes the property, as the server stores no nulls.
        /// </summary>
        private DatabaseObject SetValue(string propertyExpression, object value)
        {
            if (string.IsNullOrEmpty(propertyExpression))
            {
                throw new ArgumentException("A property needs a name");
            }
            if (value == null)
            {
                return Remove(propertyExpression);
            }
            if (!_values.ContainsKey(propertyExpression))
            {
                _order.Add(propertyExpression);
            }
            _values[propertyExpression] = value;
            return this;
        }

        internal static object CopyValue(object value)
        {
            if (value is DatabaseObject)
            {
                return ((DatabaseObject)value).Copy();
            }
            if (value is DatabaseArray)
            {
                return ((DatabaseArray)value).Copy();
            }
            return value;
        }

        /// <summary>
        /// Numbers read as any number type; other values only as their own type.
        /// </summary>
        internal static T Convert<T>(string name, object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            bool isNumber = value is int || value is long || value is float || value is double;
            bool wantsNumber = typeof(T) == typeof(int) || typeof(T) == typeof(long) || typeof(T) == typeof(float) || typeof(T) == typeof(double);
            if (isNumber && wantsNumber)
            {
                return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException("Property '" + name + "' holds " + (value == null ? "nothing" : value.GetType().Name) + ", not " + typeof(T).Name);
        }

        internal static string FormatValue(object value)
        {
            if (value is string)
            {
                return "\"" + value + "\"";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }

    /// <summary>
    /// An ordered list of stored values.
    /// </summary>
    public class DatabaseArray
    {
        private readonly List<object> _values = new List<object>();

        public int Count
        {
            get { return _values.Count; }
        }

        public DatabaseArray Add(string value) { return AddValue(value); }
        public DatabaseArray Add(DatabaseObject value) { return AddValue(value); }

        public string GetString(int index) { return DatabaseObject.Convert<string>("[" + index + "]", _values[index]); }
        public DatabaseObject GetObject(int index) { return DatabaseObject.Convert<DatabaseObject>("[" + index + "]", _values[index]); }

        public DatabaseArray Copy()
        {
            DatabaseArray copy = new DatabaseArray();
            foreach (object value in _values)
            {
                copy._values.Add(DatabaseObject.CopyValue(value));
            }
            return copy;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("[");
            for (int i = 0; i < _values.Count; i++)
            {
                builder.Append(i == 0 ? "" : ", ").Append(DatabaseObject.FormatValue(_values[i]));
            }
            return builder.Append(']').ToString();
        }

        private DatabaseArray AddValue(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            _values.Add(value);
            return this;
        }
    }

    /// <summary>
    /// A room message: a type and arguments read back by index.
    /// </summary>
    public class Message
    {
        private readonly List<object> _values = new List<object>();

        public Message(string type, params object[] parameters)
        {
            Type = type;
            Add(parameters);
        }

        public static Message Create(string type, params object[] parameters)
        {
            return new Message(type, parameters);
        }

        public string Type { get; private set; }

        public uint Count
        {
            get { return (uint)_values.Count; }
        }

        public void Add(params object[] parameters)
        {
            if (parameters == null)
            {
                return;
            }
            foreach (object value in parameters)
            {
                if (value == null)
                {
                    throw new ArgumentException("A message cannot hold null (message '" + Type + "')");
                }
                _values.Add(value);
            }
        }

        public int GetInt(uint index) { return DatabaseObject.Convert<int>("message argument " + index, _values[(int)index]); }
        public string GetString(uint index) { return DatabaseObject.Convert<string>("message argument " + index, _values[(int)index]); }

        internal Message Copy()
        {
            return new Message(Type, _values.ToArray());
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(Type).Append('(');
            for (int i = 0; i < _values.Count; i++)
            {
                builder.Append(i == 0 ? "" : ", ").Append(DatabaseObject.FormatValue(_values[i]));
            }
            return builder.Append(')').ToString();
        }
    }

    /// <summary>
    /// Logs a user in to the game's server.
    /// </summary>
    public static class PlayerIO
    {
        /// <summary>
        /// The user is named by the "userId" argument.
        /// </summary>
        public static void Authenticate(string gameId, string connectionId, Dictionary<string, string> authenticationArguments, string[] playerInsightSegments, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
        {
            // The gameId, connectionId, playerInsightSegments and any other authentication
            // arguments are ignored in this stub, and any non-empty userId logs in. The real
            // PlayerIO.Authenticate sends them to the service, which checks them before answering.
            string userId;
            if (authenticationArguments == null || !authenticationArguments.TryGetValue("userId", out userId) || string.IsNullOrEmpty(userId))
            {
                Answer(errorCallback, new PlayerIOError(ErrorCode.InvalidAuth, "No userId given"));
                return;
            }
            if (successCallback != null)
            {
                successCallback(new Client(userId));
            }
        }

        internal static void Answer(Callback<PlayerIOError> errorCallback, PlayerIOError error)
        {
            if (errorCallback != null)
            {
                errorCallback(error);
            }
            else
            {
                Console.WriteLine("[PlayerIO] unhandled error " + error);
            }
        }
    }

    /// <summary>
    /// A logged-in user's access to the server.
    /// </summary>
    public class Client
    {
        internal Client(string userId)
        {
            BigDB = new BigDB();
            Multiplayer = new Multiplayer(userId);
        }

        public BigDB BigDB { get; private set; }

        public Multiplayer Multiplayer { get; private set; }
    }

    /// <summary>
    /// Object storage by table and key.
    /// </summary>
    public class BigDB
    {
        internal BigDB()
        {
        }

        /// <summary>
        /// Answers null when no object has the key.
        /// </summary>
        public void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
        {
            PlayerIOError error = LocalServer.CheckRequest(table, key);
            if (error != null)
            {
                PlayerIO.Answer(errorCallback, error);
                return;
            }
            Answer(successCallback, LocalServer.Read(table, key));
        }

        /// <summary>
        /// Objects of an index (see LocalServer.DefineIndex) whose first properties equal
        /// indexPath and whose next property lies between start and stop (inclusive, either may be
        /// null for no bound), in the index's order, at most limit of them (0 or less for all).
        /// </summary>
        public void LoadRange(string table, string index, object[] indexPath, object start, object stop, int limit, Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback)
        {
            PlayerIOError error = LocalServer.CheckRequest(table, "-");
            if (error == null && LocalServer.FindIndex(table, index) == null)
            {
                error = new PlayerIOError(ErrorCode.UnknownIndex, "Table " + table + " has no index " + index);
            }
            if (error != null)
            {
                PlayerIO.Answer(errorCallback, error);
                return;
            }
            Answer(successCallback, LocalServer.ReadRange(table, index, indexPath, start, stop, limit));
        }

        /// <summary>
        /// Loads the object, first storing an empty one when no object has the key.
        /// </summary>
        public void LoadOrCreate(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
        {
            PlayerIOError error = LocalServer.CheckRequest(table, key);
            if (error != null)
            {
                PlayerIO.Answer(errorCallback, error);
                return;
            }
            if (LocalServer.Read(table, key) == null)
            {
                LocalServer.Write(table, key, new DatabaseObject());
            }
            Answer(successCallback, LocalServer.Read(table, key));
        }

        /// <summary>
        /// Stores the object under the key, replacing any object there.
        /// </summary>
        public void SaveObject(string table, string key, DatabaseObject obj, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
        {
            PlayerIOError error = LocalServer.CheckRequest(table, key);
            if (error != null)
            {
                PlayerIO.Answer(errorCallback, error);
                return;
            }
            LocalServer.Write(table, key, obj ?? new DatabaseObject());
            Answer(successCallback, LocalServer.Read(table, key));
        }

        private static void Answer<T>(Callback<T> successCallback, T value)
        {
            if (successCallback != null)
            {
                successCallback(value);
            }
        }
    }

    /// <summary>
    /// Joins rooms on the server.
    /// </summary>
    public class Multiplayer
    {
        private readonly string _userId;

        internal Multiplayer(string userId)
        {
            _userId = userId;
        }

        /// <summary>
        /// Joins the room, creating it first when there is none with the id; a null id makes a new
        /// room.
        /// </summary>
        public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
        {
            // The roomType, visible, roomData and joinData arguments are ignored in this stub. The
            // real CreateJoinRoom hands them to the service, which runs the server-side room code
            // of that type and gives it the data.
            Room room = LocalServer.GetOrCreateRoom(roomId ?? Guid.NewGuid().ToString("N"));
            Connection connection = new Connection(room, _userId);
            if (successCallback != null)
            {
                successCallback(connection);
            }
        }
    }

    /// <summary>
    /// A user's connection to a room: sends messages to it until disconnected.
    /// </summary>
    public class Connection
    {
        private readonly Room _room;

        internal Connection(Room room, string userId)
        {
            _room = room;
            UserId = userId;
            Connected = true;
        }

        public string UserId { get; private set; }

        public bool Connected { get; private set; }

        /// <summary>
        /// Does nothing once disconnected.
        /// </summary>
        public void Send(Message message)
        {
            if (Connected)
            {
                _room.Receive(UserId, message);
            }
        }

        public void Disconnect()
        {
            // This only clears Connected. The real Connection also raises its OnDisconnect event,
            // which this stub does not have.
            if (Connected)
            {
                Connected = false;
            }
        }
    }

    /// <summary>
    /// A message a room received, with its sender.
    /// </summary>
    public class ReceivedMessage
    {
        internal ReceivedMessage(string userId, Message message)
        {
            UserId = userId;
            Message = message;
        }

        public string UserId { get; private set; }

        public Message Message { get; private set; }

        public override string ToString()
        {
            return UserId + ": " + Message;
        }
    }

    /// <summary>
    /// A room on the server: records every message it is sent.
    /// </summary>
    public class Room
    {
        internal Room(string id)
        {
            Id = id;
            ReceivedMessages = new List<ReceivedMessage>();
        }

        public string Id { get; private set; }

        public List<ReceivedMessage> ReceivedMessages { get; private set; }

        internal void Receive(string userId, Message message)
        {
            // The room only records the message. A real room runs server code that can answer
            // through the connection's OnMessage event, and this stub has no such event, so
            // nothing ever comes back to the sender.
            ReceivedMessage received = new ReceivedMessage(userId, message.Copy());
            ReceivedMessages.Add(received);
            Console.WriteLine("[PlayerIO] room " + Id + " <- " + received);
        }
    }

    /// <summary>
    /// One property of an index, in ascending or descending order.
    /// </summary>
    public class IndexProperty
    {
        public IndexProperty(string name, bool descending)
        {
            Name = name;
            Descending = descending;
        }

        public string Name { get; private set; }

        public bool Descending { get; private set; }
    }

    /// <summary>
    /// The server: its stored objects, indexes and rooms, kept in memory for the run. A run reads
    /// back what was stored (GetObject) and what rooms were sent (GetRoom), and can store
    /// objects of its own (PutObject). Requests on a table in FailingTables answer with an error,
    /// as when the server cannot be reached.
    /// </summary>
    public static class LocalServer
    {
        private static readonly Dictionary<string, Dictionary<string, DatabaseObject>> _tables = new Dictionary<string, Dictionary<string, DatabaseObject>>();
        private static readonly Dictionary<string, IndexProperty[]> _indexes = new Dictionary<string, IndexProperty[]>();
        private static readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();

        static LocalServer()
        {
            FailingTables = new HashSet<string>();
            DefineGameIndexes();
        }

        public static HashSet<string> FailingTables { get; private set; }

        /// <summary>
        /// A copy of the stored object, or null.
        /// </summary>
        public static DatabaseObject GetObject(string table, string key)
        {
            return Read(table, key);
        }

        /// <summary>
        /// Stores a copy of the object under the key, replacing any object there.
        /// </summary>
        public static void PutObject(string table, string key, DatabaseObject obj)
        {
            Write(table, key, obj);
        }

        /// <summary>
        /// Defines (or redefines) an index for LoadRange.
        /// </summary>
        public static void DefineIndex(string table, string index, params IndexProperty[] properties)
        {
            _indexes[table + "/" + index] = properties;
        }

        /// <summary>
        /// The room with the id, or null.
        /// </summary>
        public static Room GetRoom(string roomId)
        {
            Room room;
            return _rooms.TryGetValue(roomId, out room) ? room : null;
        }

        /// <summary>
        /// Empties the server: no objects, no rooms, no failing tables, the game's indexes only.
        /// </summary>
        public static void Reset()
        {
            _tables.Clear();
            _rooms.Clear();
            _indexes.Clear();
            FailingTables.Clear();
            DefineGameIndexes();
        }

        /// <summary>
        /// The game database's indexes: a player's seasonal ratings, newest season first.
        /// </summary>
        private static void DefineGameIndexes()
        {
            DefineIndex("SeasonalPlayerRating", "PreviousSeasonRating", new IndexProperty("PlayerId", false), new IndexProperty("Season", true));
        }

        internal static PlayerIOError CheckRequest(string table, string key)
        {
            if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(key))
            {
                return new PlayerIOError(ErrorCode.InvalidBigDBKey, "A table and a key are needed");
            }
            if (FailingTables.Contains(table))
            {
                return new PlayerIOError(ErrorCode.GeneralError, "Table " + table + " cannot be reached");
            }
            return null;
        }

        internal static IndexProperty[] FindIndex(string table, string index)
        {
            IndexProperty[] properties;
            return _indexes.TryGetValue(table + "/" + index, out properties) ? properties : null;
        }

        internal static DatabaseObject Read(string table, string key)
        {
            Dictionary<string, DatabaseObject> objects;
            DatabaseObject stored;
            if (!_tables.TryGetValue(table, out objects) || !objects.TryGetValue(key, out stored))
            {
                return null;
            }
            DatabaseObject copy = stored.Copy();
            copy.Table = table;
            copy.Key = key;
            return copy;
        }

        internal static void Write(string table, string key, DatabaseObject obj)
        {
            Dictionary<string, DatabaseObject> objects;
            if (!_tables.TryGetValue(table, out objects))
            {
                objects = new Dictionary<string, DatabaseObject>();
                _tables[table] = objects;
            }
            objects[key] = obj.Copy();
        }

        internal static DatabaseObject[] ReadRange(string table, string index, object[] indexPath, object start, object stop, int limit)
        {
            IndexProperty[] properties = FindIndex(table, index);
            int pathLength = indexPath == null ? 0 : indexPath.Length;
            List<KeyValuePair<string, DatabaseObject>> found = new List<KeyValuePair<string, DatabaseObject>>();

            Dictionary<string, DatabaseObject> objects;
            if (_tables.TryGetValue(table, out objects))
            {
                foreach (KeyValuePair<string, DatabaseObject> pair in objects)
                {
                    if (InRange(pair.Value, properties, indexPath, pathLength, start, stop))
                    {
                        found.Add(pair);
                    }
                }
            }

            found.Sort(delegate (KeyValuePair<string, DatabaseObject> a, KeyValuePair<string, DatabaseObject> b)
            {
                foreach (IndexProperty property in properties)
                {
                    int order = CompareValues(Value(a.Value, property.Name), Value(b.Value, property.Name));
                    if (order != 0)
                    {
                        return property.Descending ? -order : order;
                    }
                }
                return string.CompareOrdinal(a.Key, b.Key);
            });

            int count = (limit > 0) ? Math.Min(limit, found.Count) : found.Count;
            DatabaseObject[] results = new DatabaseObject[count];
            for (int i = 0; i < count; i++)
            {
                results[i] = Read(table, found[i].Key);
            }
            return results;
        }

        private static bool InRange(DatabaseObject obj, IndexProperty[] properties, object[] indexPath, int pathLength, object start, object stop)
        {
            // An object is in an index only when it has every property of it.
            foreach (IndexProperty property in properties)
            {
                if (!obj.Contains(property.Name))
                {
                    return false;
                }
            }
            for (int i = 0; i < pathLength && i < properties.Length; i++)
            {
                if (CompareValues(Value(obj, properties[i].Name), indexPath[i]) != 0)
                {
                    return false;
                }
            }
            if (pathLength < properties.Length)
            {
                object value = Value(obj, properties[pathLength].Name);
                object low = start;
                object high = stop;
                if (low != null && high != null && CompareValues(low, high) > 0)
                {
                    low = stop;
                    high = start;
                }
                if ((low != null && CompareValues(value, low) < 0) || (high != null && CompareValues(value, high) > 0))
                {
                    return false;
                }
            }
            return true;
        }

        private static object Value(DatabaseObject obj, string name)
        {
            return obj.Contains(name) ? obj.GetObjectValue(name) : null;
        }

        private static int CompareValues(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b))
            {
                return System.Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(System.Convert.ToDouble(b, CultureInfo.InvariantCulture));
            }
            if (a is string && b is string)
            {
                return string.CompareOrdinal((string)a, (string)b);
            }
            if (a is IComparable && a.GetType() == b.GetType())
            {
                return ((IComparable)a).CompareTo(b);
            }
            return string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is uint;
        }

        internal static Room GetOrCreateRoom(string roomId)
        {
            Room room;
            if (!_rooms.TryGetValue(roomId, out room))
            {
                room = new Room(roomId);
                _rooms[roomId] = room;
            }
            return room;
        }
    }
}
