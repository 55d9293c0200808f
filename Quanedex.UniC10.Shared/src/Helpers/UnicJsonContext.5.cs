#pragma warning disable CS8669

namespace Quanedex.UniC10.Shared.Helpers
{
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using Quanedex.UniC10.Shared.DataStructures;
    using Quanedex.UniC10.Shared.Results;

    // Output is single-line JSON, reading binds property names whatever their case ("name" and
    // "Name" both match), and public fields are handled alongside properties. Each closed generic
    // such as UnicResult<byte>, and each collection shape (List and array of UidConverter), needs
    // its own entry, because this context cannot handle a type that is not listed.
    [JsonSourceGenerationOptions( WriteIndented = false, PropertyNameCaseInsensitive = true, IncludeFields = true )]
    [JsonSerializable( typeof( UnicCommand ) )]
    [JsonSerializable( typeof( UnicResult ) )]
    [JsonSerializable( typeof( UnicResult<string> ) )]
    [JsonSerializable( typeof( UnicResult<byte> ) )]
    [JsonSerializable( typeof( UnicResult<string[]> ) )]
    [JsonSerializable( typeof( UnicResult<TransponderInfo[]> ) )]
    [JsonSerializable( typeof( UnicResult<Commission> ) )]
    [JsonSerializable( typeof( UnicResult<MasterInfo[]> ) )]
    [JsonSerializable( typeof( UnicResult<CodingData> ) )]
    [JsonSerializable( typeof( UnicResult<System.Collections.Generic.List<UidConverter>> ) )]
    [JsonSerializable( typeof( UnicResult<UidConverter[]> ) )]
    [JsonSerializable( typeof( string ) )]
    [JsonSerializable( typeof( string[] ) )]
    [JsonSerializable( typeof( bool ) )]
    [JsonSerializable( typeof( int ) )]
    [JsonSerializable( typeof( byte ) )]
    [JsonSerializable( typeof( uint ) )]
    [JsonSerializable( typeof( ReaderConnection ) )]
    [JsonSerializable( typeof( System.Collections.Generic.IEnumerable<string> ) )]
    [JsonSerializable( typeof( System.Collections.Generic.List<string> ) )]
    [JsonSerializable( typeof( Commission ) )]
    [JsonSerializable( typeof( CodingData ) )]
    [JsonSerializable( typeof( TransponderInfo ) )]
    [JsonSerializable( typeof( TransponderInfo[] ) )]
    [JsonSerializable( typeof( MasterInfo ) )]
    [JsonSerializable( typeof( MasterInfo[] ) )]
    [JsonSerializable( typeof( UserInput ) )]
    [JsonSerializable( typeof( UserInput[] ) )]
    [JsonSerializable( typeof( System.IO.Ports.StopBits ) )]
    [JsonSerializable( typeof( System.IO.Ports.Parity ) )]
    [JsonSerializable( typeof( DataStructures.UidConverter ) )]
    [JsonSerializable( typeof( DataStructures.UidConverter[] ) )]
    [JsonSerializable( typeof( System.Collections.Generic.List<DataStructures.UidConverter> ) )]
    [JsonSerializable( typeof( VarData ) )]
    [JsonSerializable( typeof( VarData[] ) )]
    [JsonSerializable( typeof( object[] ) )]
    public partial class UnicJsonContext : JsonSerializerContext
    {
    }
}
