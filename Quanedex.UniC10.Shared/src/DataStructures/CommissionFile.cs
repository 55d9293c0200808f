/*
 * Pairs a path fixed at construction with settable card and coding metadata; the string and
 * collections start empty rather than null.
 */
using System.Collections.Generic;
using System.IO;

namespace Quanedex.UniC10.Shared.DataStructures;

public class CommissionFile
{
    public string MaxCardId { get; set; } = "";
    public IEnumerable<string> TransponderTypes { get; set; } = [];
    public IEnumerable<VarData> VarData { get; set; } = [];
    public CommissionFile(string file)
    {
        File = file;
    }

    public string File { get; }
    /// <summary>
    /// Drops directories, e.g. jobs/a.dat gives a.dat.
    /// </summary>
    public string FileName => Path.GetFileName(File);
    public bool HasCardId { get; set; }
    public int EstimatedCodingSteps { get; set; }
}
