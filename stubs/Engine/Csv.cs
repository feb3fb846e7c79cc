// Stand-in for the ReadWriteCsv classes (the CodeProject CSV reader/writer): rows of comma-separated cells, quotes doubled.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ReadWriteCsv
{
    /// <summary>
    /// The library's CsvRow also keeps the raw line in a LineText property; this row holds only the
    /// cells.
    /// </summary>
    public class CsvRow : List<string>
    {
    }

    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(string filename) : base(filename)
        {
        }

        public void WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            bool firstColumn = true;
            foreach (string value in row)
            {
                if (!firstColumn)
                {
                    builder.Append(',');
                }
                if (value.IndexOfAny(new char[] { '"', ',' }) != -1)
                {
                    builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                }
                else
                {
                    builder.Append(value);
                }
                firstColumn = false;
            }
            WriteLine(builder.ToString());
        }
    }

    public class CsvFileReader : StreamReader
    {
        public CsvFileReader(Stream stream) : base(stream)
        {
        }

        // Reads the next line into row; false at the end of the file.
        public bool ReadRow(CsvRow row)
        {
            // The line stays in a local here, whereas the library's reader also stores it on the
            // row's LineText, so callers can't get the raw text back.
            string line = ReadLine();
            if (string.IsNullOrEmpty(line))
            {
                return false;
            }

            int pos = 0;
            int rows = 0;
            while (pos < line.Length)
            {
                string value;
                if (line[pos] == '"')
                {
                    pos++;
                    int start = pos;
                    while (pos < line.Length)
                    {
                        if (line[pos] == '"')
                        {
                            pos++;
                            if (pos >= line.Length || line[pos] != '"')
                            {
                                pos--;
                                break;
                            }
                        }
                        pos++;
                    }
                    value = line.Substring(start, pos - start).Replace("\"\"", "\"");
                }
                else
                {
                    int start = pos;
                    while (pos < line.Length && line[pos] != ',')
                    {
                        pos++;
                    }
                    value = line.Substring(start, pos - start);
                }

                if (rows < row.Count)
                {
                    row[rows] = value;
                }
                else
                {
                    row.Add(value);
                }
                rows++;

                while (pos < line.Length && line[pos] != ',')
                {
                    pos++;
                }
                if (pos < line.Length)
                {
                    pos++;
                }
            }
            while (row.Count > rows)
            {
                row.RemoveAt(rows);
            }
            return (row.Count > 0);
        }
    }
}
