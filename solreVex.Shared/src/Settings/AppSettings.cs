/*
 * Keeps the JSON settings file as static state. Init sets the working directory, reads the file
 * into AppSettingsJsonModel, exposes its connections, selects one and then sets up logging.
 * ConnectionString reads the selected entry's stored text back through CustomEncoding and a
 * byte-wise XOR and caches the result, while SetConnectionString runs the reverse path and
 * rewrites the file. Until Init runs, the model and the connection list are empty.
 */
using solreVex.Shared.Entities;
using solreVex.Shared.Logging;
using solreVex.Shared.Utils;

using System.Collections.ObjectModel;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace solreVex.Shared.Settings;

public static class AppSettings
{
    private const string REL_APP_SETTINGS = "appsettings.json";
    private const string DEV_APP_SETTINGS = "appsettings.dev.json";
    private const string APP_NAME = "favor.ID";

    private const string CONN_NAME = "Default";
    /// <summary>
    /// Holds the cached decoded connection string, where empty means not yet resolved, so a failed
    /// decode is tried again on the next read.
    /// </summary>
    private static string ConnSt = "";

    public const string CACHE_DIR = "cache";
    public const string EXPORT_DIR = "export";

    /// <summary>
    /// These options are used only when writing; reading calls Deserialize without them.
    /// </summary>
    private static readonly JsonSerializerOptions JsonSerializerOptions = new()
    {
        WriteIndented = true,
        IgnoreReadOnlyFields = true,
        IgnoreReadOnlyProperties = true,
        IncludeFields = false,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };

    public static DataProvider SystemDataProvider { get; private set; } = DataProvider.MsSql;
    public static string ConnectionString => GetConnectionString();

    private static AppSettingsJsonModel AppSettingsJsonModel { get; set; } = new();
    private static AppDataConnection AppConnection { get; set; } = new();
    public static ReadOnlyDictionary<string, AppDataConnection> Connections { get; private set; } = ReadOnlyDictionary<string, AppDataConnection>.Empty;

    /// <summary>
    /// The dev file name is used whenever that file exists, otherwise the release name. It is a
    /// relative name, so it resolves against the current directory each time it is used.
    /// </summary>
    private static string SettingsFileName { get; } = File.Exists(DEV_APP_SETTINGS) ? DEV_APP_SETTINGS : REL_APP_SETTINGS;

    public static void Init(bool useProgramData)
    {
        // use ProgramData as current directory in production instead of bin directory
        string currDir = useProgramData
            ? Path.Combine(Environment.ExpandEnvironmentVariables("%programdata%"), APP_NAME)
            : Directory.GetCurrentDirectory();
        // Changing the process working directory makes the relative settings file name resolve
        // below currDir from here on.
        Directory.SetCurrentDirectory(currDir);

        // deserialize JSON file
        bool settingsFileExists = File.Exists(SettingsFileName);
        if (settingsFileExists)
        {
            // a 'null' JSON content falls back to an empty settings model
            AppSettingsJsonModel = JsonSerializer.Deserialize<AppSettingsJsonModel>(File.ReadAllText(SettingsFileName))
                ?? new AppSettingsJsonModel();

            // ReadOnlyDictionary wraps the model's dictionary instead of copying it, so an entry
            // that SaveAppSettingsFile adds later shows up here too.
            Connections = new ReadOnlyDictionary<string, AppDataConnection>(AppSettingsJsonModel.Connections);

            if (Connections.Count > 0)
            {
                // The "Default" entry is preferred; without it, the empty name makes
                // SelectConnection take the first entry.
                SelectConnection(Connections.ContainsKey(CONN_NAME) ? CONN_NAME : "");
            }
        }

        // Logging is set up only after reading, because the level comes from the file. With no
        // file, the model's "Info" applies.
        AppLogger.CreateDefaultLogger(AppSettingsJsonModel.LogLevel);

        Serilog.Log.Information("Working dir: '{path}'", currDir);

        if (settingsFileExists)
        {
            Serilog.Log.Information("Loaded app settings from file: '{path}'", SettingsFileName);
        }
        else
        {
            Serilog.Log.Error("AppSettings file not found, using empty configuration.");
        }
    }

    public static void SaveAppSettingsFile()
    {
        // for backwards compatibility: when no connections are found,
        // add an AppConnection under 'Default' name
        if (AppSettingsJsonModel.Connections.Count == 0)
        {
            // AppConnection is the selected entry, or a fresh object when none was selected.
            // Storing it keeps a string set through SetConnectionString in the written file.
            AppSettingsJsonModel.Connections[CONN_NAME] = AppConnection;
        }

        string json = JsonSerializer.Serialize(AppSettingsJsonModel, JsonSerializerOptions);

        File.WriteAllText(SettingsFileName, json);
    }

    public static void SelectConnection(string name)
    {
        // This throws when there are no connections, which is why Init calls it only when at least
        // one exists.
        if (Connections.Count == 0)
        {
            throw new InvalidOperationException("No data connections in appsettings.json");
        }

        // backwards compatibility: no name given? Get the first one from appsettings.json
        if (string.IsNullOrEmpty(name))
        {
            AppConnection = Connections.First().Value;
        }
        else
        {
            if (!Connections.TryGetValue(name, out var conn))
            {
                throw new InvalidOperationException("Invalid connection name.");
            }

            AppConnection = conn;
        }

        SystemDataProvider = AppConnection.Provider;

        Serilog.Log.Information("Selected connection with name {name}", name);
    }

    /// <summary>
    /// The key at index i is (i % 256) ^ (i % 4); for example, i = 5 gives 5 ^ 1 = 4, and i = 2
    /// gives 2 ^ 2 = 0. Applying the same XOR twice restores the input, so this one method serves
    /// both SetConnectionString and GetConnectionString.
    /// </summary>
    private static byte[] ObfuscateConnectionString(byte[] buff)
    {
        try
        {
            byte[] result = new byte[buff.Length];
            for (int i = 0; i < buff.Length; i++)
            {
                result[i] = (byte)(buff[i] ^ ((i % 256) ^ (i % 4)));
            }

            return result;
        }
        catch (Exception)
        {
            return [];
        }
    }

    public static void SetConnectionString(DataProvider provider, string connectionString)
    {
        // The path is UTF-8 bytes, then the XOR transform, then CustomEncoding text. When a
        // connection was selected, AppConnection is the same object held in Connections, so the
        // saved file carries the new value.
        byte[] buff = ObfuscateConnectionString(Encoding.UTF8.GetBytes(connectionString));
        AppConnection.ConnectionString = CustomEncoding.Encode(buff);
        AppConnection.Provider = provider;

        SaveAppSettingsFile();
    }
    private static string GetConnectionString()
    {
        if (ConnSt.Length > 0)
        {
            return ConnSt;
        }

        string connEncoded = AppConnection.ConnectionString;

        // plain connection string found? encode and save it
        if (ConnectionStringUtils.Parse(connEncoded) > 0)
        {
            // Text that already parses as key=value pairs is taken as plain. Storing it rewrites
            // the settings file, so the encoded form replaces it on disk the first time it is
            // read.
            SetConnectionString(AppConnection.Provider, connEncoded);
            ConnSt = connEncoded;
            return ConnSt;
        }

        try
        {
            // Decode throws FormatException on a bad length or on a character outside its table.
            // The empty catch then returns "" and leaves ConnSt empty.
            byte[] buff = ObfuscateConnectionString(CustomEncoding.Decode(connEncoded));

            ConnSt = Encoding.UTF8.GetString(buff);

            // A decoded string that doesn't parse is still cached and returned; only a warning is
            // logged.
            if (ConnectionStringUtils.Parse(ConnSt) <= 0)
            {
                Serilog.Log.Warning("The SystemDB Connection String is malformed and could not be parsed.");
            }

            return ConnSt;
        }
        catch
        {
        }

        return "";
    }
}

/// <summary>
/// Converts bytes to text drawn from a 45-character table and back. Each byte pair becomes three
/// characters, and a trailing odd byte becomes two. For example, 5 bytes encode to 2 * 3 + 2 = 8
/// characters, and 8 characters decode to 2 * 2 + 1 = 5 bytes.
/// </summary>
internal static class CustomEncoding
{
    // 45 valid chars to encode (3 chars per byte pair)
    private static readonly char[] Code = ['j', 'k', 'l', 'm', 'n', 'q', 'r', 's', 't', 'u',
                                           'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z',
                                           'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i'];

    public static string Encode(byte[] buffer)
    {
        ArgumentNullException.ThrowIfNull(buffer);

        // 2 bytes (16 bit) can be encoded with 3 characters
        char[] code = new char[buffer.Length / 2 * 3 + (buffer.Length % 2 == 1 ? 2 : 0)];
        if (code.Length == 0)
        {
            return string.Empty;
        }

        int index = 0;

        int len = (buffer.Length / 2) * 2;
        for (int i = 0; i < len;)
        {
            // Worked example: bytes 1 and 2 give v = 258, which is written as base-45 digits with
            // the least significant first: 258 % 45 = 33, 258 / 45 % 45 = 5, and 258 / 2025 = 0.
            // Since 45^3 = 91125 > 65535, three digits hold any pair.
            int v = buffer[i++] * 256 + buffer[i++];
            code[index++] = Code[v % 45];
            code[index++] = Code[(v / 45) % 45];
            code[index++] = Code[(v / 45 / 45) % 45];
        }

        // last byte remaining?
        if (buffer.Length % 2 == 0)
        {
            return new string(code);
        }

        code[code.Length - 2] = Code[buffer[buffer.Length - 1] % 45];
        // A single byte fits in two base-45 digits, and for bytes under 45 the high digit is index
        // 0.
        code[code.Length - 1] = buffer[buffer.Length - 1] < 45 ? Code[0] : Code[(buffer[buffer.Length - 1] / 45) % 45];

        return new string(code);
    }

    public static byte[] Decode(string value)
    {
        ArgumentNullException.ThrowIfNull(value);

        if (value.Length == 0)
        {
            return [];
        }

        // 45 chars can encode 16 bits with 3 chars or 8 bits with 2 chars.
        // 44 chars can encode 16 bits with 3 chars
        // 22 chars can encode  8 bits with 2 chars
        int rest = value.Length % 3;
        // Encode only produces lengths leaving remainder 0 or 2 when divided by 3, so a remainder
        // of 1 is rejected.
        if (rest == 1)
        {
            throw new FormatException("Incorrect length.");
        }

        // resolve each char to the position in the key array.
        // e.g. 'A' => 10. This is the byte that we want to work with.
        byte[] buff = new byte[value.Length];

        for (int i = 0; i < value.Length;)
        {
            int spi = Array.FindIndex(Code, w => w == value[i]);

            if (spi >= 0)
            {
                buff[i] = (byte)(spi % 256);
            }
            else
            {
                throw new FormatException($"Invalid character at position {i}.");
            }

            i++;
        }

        // create result array
        byte[] result = new byte[((buff.Length / 3) * 2) + (rest == 2 ? 1 : 0)];

        // build result
        int index = 0;

        int len = (buff.Length / 3) * 3;
        for (int i = 0; i < len;)
        {
            // This reverses Encode: digits 33, 5, 0 give 33 + 5 * 45 = 258, which splits into 258
            // / 256 = 1 and 258 % 256 = 2.
            int v = buff[i++] + buff[i++] * 45 + buff[i++] * 45 * 45;
            result[index++] = (byte)(v / 256);
            result[index++] = (byte)(v % 256);
        }

        if (rest == 0)
        {
            return result;
        }

        // need to merge last two keys to reconstitute last byte
        result[result.Length - 1] = (byte)(buff[buff.Length - 2] + buff[buff.Length - 1] * 45);

        return result;
    }
}
