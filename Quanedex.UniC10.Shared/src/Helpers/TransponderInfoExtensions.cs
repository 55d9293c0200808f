using Quanedex.UniC10.Shared.DataStructures;

namespace Quanedex.UniC10.Shared.Helpers;

public static class TransponderInfoExtensions
{
    public static List<TransponderInfo> ParseTransponderInfo(this string transponderInfos)
    {

        var infos = new List<TransponderInfo>();
        
        // An empty input yields an empty list rather than a parse error.
        if (transponderInfos == "")
            return infos;
        
        var resultInfos = transponderInfos.Split("\u0002");
        foreach ( var transponderString in resultInfos )
        {
            if ( transponderString == "" )
                continue;
            var transponderInfo = transponderString.Split( "\u0003" );
            // Any other field count throws and drops the records already parsed, e.g. a record
            // with 4 fields fails the whole call.
            var transponder = transponderInfo.Length switch
            {
                3 => new TransponderInfo
                {
                    Uid = transponderInfo[0],
                    TransponderType = transponderInfo[1],
                    Description = transponderInfo[2],
                },
                5 => new TransponderInfo
                {
                    Uid = transponderInfo[0],
                    TransponderType = transponderInfo[1],
                    Description = transponderInfo[2],
                    Chip = transponderInfo[3],
                    ChipVersion = transponderInfo[4],
                },
                _ => throw new ArgumentOutOfRangeException(nameof(transponderInfos), "Transponder info array has unsupported length."),
            };
            
            infos.Add( transponder );
        }

        return infos;
    }
}
