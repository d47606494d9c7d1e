/*
 * Works out which release of the Hausumringe data sits in a directory by comparing the byte
 * lengths of its HU.index and HU.data files with a fixed table of known releases. A directory
 * matches an entry only when both lengths are equal, so a copy with changed content but the same
 * sizes still counts as that release. The matching HUVersion carries the release date that callers
 * compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace can3DInstall;

public class HausUmringeVersionIdentifier
{
    private const string HU_INDEX_FILENAME = "HU.index";

    private const string HU_DATA_FILENAME = "HU.data";

    /// <summary>
    /// Known releases in ascending date order, each given as index length, data length and date; a
    /// new release needs a new row here or it is never recognised.
    /// </summary>
    private readonly List<HUVersion> _huVersions = new List<HUVersion>
    {
        new HUVersion(585657768L, 1238009768L, new DateTime(2011, 9, 22)),
        new HUVersion(580993176L, 1246048712L, new DateTime(2011, 11, 25)),
        new HUVersion(581009772L, 1246732188L, new DateTime(2012, 3, 2)),
        new HUVersion(587341308L, 1157036344L, new DateTime(2012, 10, 6)),
        new HUVersion(605956452L, 1189975200L, new DateTime(2013, 8, 21)),
        new HUVersion(613337652L, 1221212664L, new DateTime(2014, 10, 16)),
        new HUVersion(621696780L, 1236736604L, new DateTime(2015, 8, 20)),
        new HUVersion(622153692L, 1240926404L, new DateTime(2015, 12, 3)),
        new HUVersion(638111652L, 1277255828L, new DateTime(2016, 9, 1)),
        new HUVersion(644285436L, 1295869148L, new DateTime(2017, 8, 1))
    };
    public HUVersion IdentifyVersionFromDir(string dir)
    {
        // Stays null when the directory, either file or a matching table entry is missing, so
        // callers treat null as "unknown release".
        HUVersion version = null;
        DirectoryInfo directoryInfo = new DirectoryInfo(dir);
        if (directoryInfo.Exists)
        {
            FileInfo fiIndex = new FileInfo(Path.Combine(directoryInfo.FullName, HU_INDEX_FILENAME));
            FileInfo fiData = new FileInfo(Path.Combine(directoryInfo.FullName, HU_DATA_FILENAME));
            if (fiIndex.Exists && fiData.Exists)
            {
                // Both lengths must match the same entry; the first such entry in table order
                // wins.
                version = _huVersions.FirstOrDefault(v => v.HUDataLength == fiData.Length && v.HUIndexLength == fiIndex.Length);
            }
        }
        return version;
    }
}
/// <summary>
/// Immutable description of one release: the two expected file sizes and the date used to decide
/// which of two releases is newer.
/// </summary>
public class HUVersion
{
    public HUVersion(long huIndexLength, long huDataLength, DateTime date)
    {
        HUIndexLength = huIndexLength;
        HUDataLength = huDataLength;
        Date = date;
    }

    public long HUIndexLength { get; private set; }

    public long HUDataLength { get; private set; }

    public DateTime Date { get; private set; }
}
