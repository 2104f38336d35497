using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace Game.Frame
{
    /// <summary>
    /// One table of rows of type T, read from a CSV file under the streaming assets. The first line
    /// names the columns, and each further line becomes a T whose public fields of those names are set.
    /// </summary>
    public class CCSVFile<T> : Singleton<CCSVFile<T>> where T : new()
    {
        /// <summary>
        /// The rows, once read. Empty until then.
        /// </summary>
        public List<T> DataList { get; private set; } = new List<T>();

        /// <summary>
        /// Starts reading the file off the main thread and returns at once.
        /// </summary>
        public Task LoadAsync(string path)
        {
            string fullPath = Path.Combine(Application.streamingAssetsPath, path);
            return Task.Run(() => DataList = Parse(File.ReadAllLines(fullPath)));
        }

        private static List<T> Parse(string[] lines)
        {
            FieldInfo[] columns = Array.ConvertAll(lines[0].Split(','), name => typeof(T).GetField(name.Trim()));
            List<T> rows = new List<T>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }
                string[] values = lines[i].Split(',');
                T row = new T();
                for (int j = 0; j < columns.Length && j < values.Length; j++)
                {
                    columns[j]?.SetValue(row, Convert.ChangeType(values[j].Trim(), columns[j].FieldType));
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
