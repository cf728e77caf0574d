// A plain stand-in for the X++ application runtime (the host), which can't be had here: the application types
// that src/ calls, with the SysFlighting table kept in SysFlighting.tsv.
namespace Dynamics.AX.Application
{
    using Microsoft.Dynamics.Ax.Xpp;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The arguments a class runner hands to <c>main</c>.
    /// </summary>
    public class Args
    {
    }

    /// <summary>
    /// The X++ yes/no enum.
    /// </summary>
    public enum NoYes
    {
        No,
        Yes
    }

    /// <summary>
    /// The global functions; the infolog is standard output.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Writes an infolog line: the prefixes pushed, each followed by a tab, then the message.
        /// </summary>
        public static void info(string message)
        {
            Console.WriteLine(string.Concat(SetPrefixGuard.prefixes.Select(prefix => prefix + "\t")) + message);
        }
    }

    /// <summary>
    /// The SysFlighting table buffer. Its rows are the lines of SysFlighting.tsv (RecId, FlightName, Enabled 0/1,
    /// FlightServiceID, tab-separated) in the folder that the environment variable AXDB names, else the working directory.
    /// </summary>
    public class SysFlighting
    {
        /// <summary>
        /// The id of the FlightName field.
        /// </summary>
        public static readonly int __k_FlightName_ID = 1;

        /// <summary>
        /// The flight's name.
        /// </summary>
        public string FlightName = "";

        /// <summary>
        /// Whether the flight is enabled.
        /// </summary>
        public NoYes Enabled;

        /// <summary>
        /// The flight's id in the flighting service.
        /// </summary>
        public long FlightServiceID;

        /// <summary>
        /// The row's id; 0 when the buffer holds no row.
        /// </summary>
        public long RecId;

        internal xppNode where;
        private bool forUpdate;

        /// <summary>
        /// Gets the table's id.
        /// </summary>
        public int __tablehandle()
        {
            return 1;
        }

        /// <summary>
        /// Starts a select on this buffer.
        /// </summary>
        public void Find(int tableHandle)
        {
            where = null;
        }

        /// <summary>
        /// Marks the select as first-only; the buffer holds only the first row found either way.
        /// </summary>
        public void FirstOnly()
        {
        }

        /// <summary>
        /// Runs the select: fills the buffer with the first row for which the where-expression holds, or clears it.
        /// </summary>
        public void EndFind()
        {
            SysFlighting found = read().FirstOrDefault(row => where == null || (bool)where.evaluate(row)) ?? new SysFlighting();
            FlightName = found.FlightName;
            Enabled = found.Enabled;
            FlightServiceID = found.FlightServiceID;
            RecId = found.RecId;
        }

        /// <summary>
        /// Sets whether the buffer is selected for update.
        /// </summary>
        public void selectForUpdate(bool value)
        {
            forUpdate = value;
        }

        /// <summary>
        /// Writes the buffer over the row with its RecId.
        /// </summary>
        public void Update()
        {
            if (!forUpdate)
            {
                throw new InvalidOperationException("Cannot edit a record in SysFlighting: the record has not been selected for update.");
            }

            write(read().Select(row => row.RecId == RecId ? this : row));
        }

        /// <summary>
        /// Gives the buffer a new RecId and adds it to the table.
        /// </summary>
        public void Insert()
        {
            List<SysFlighting> rows = read();
            RecId = rows.Select(row => row.RecId).DefaultIfEmpty(0).Max() + 1;
            rows.Add(this);
            write(rows);
        }

        private static string path()
        {
            return Path.Combine(Environment.GetEnvironmentVariable("AXDB") ?? "", "SysFlighting.tsv");
        }

        private static List<SysFlighting> read()
        {
            if (!File.Exists(path()))
            {
                return new List<SysFlighting>();
            }

            return File.ReadAllLines(path()).Where(line => line.Length > 0).Select(line => line.Split('\t')).Select(cells => new SysFlighting
            {
                RecId = long.Parse(cells[0]),
                FlightName = cells[1],
                Enabled = (NoYes)int.Parse(cells[2]),
                FlightServiceID = long.Parse(cells[3])
            }).ToList();
        }

        private static void write(IEnumerable<SysFlighting> rows)
        {
            File.WriteAllLines(path(), rows.Select(row => row.RecId + "\t" + row.FlightName + "\t" + (int)row.Enabled + "\t" + row.FlightServiceID));
        }
    }
}
