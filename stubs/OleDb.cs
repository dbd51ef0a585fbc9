// 替身 (stub): 代替 System.Data.OleDb 的 OleDbConnection 与 OleDbDataAdapter。
// 原来由 Windows 的 Microsoft ACE OLE DB 提供程序读取 Excel, 而 Mono 的 System.Data.OleDb 没有实现;
// 这里只有 T_StudentController.ImportStu 用到的成员, 用 ExcelDataReader 读取连接字符串中 Data Source 指定的工作簿。
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        private readonly string dataSource;

        public OleDbConnection(string connectionString)
        {
            dataSource = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];
        }

        /// <summary>
        /// This only checks that the workbook file exists, unlike the real OleDbConnection, which
        /// opens a provider connection here.
        /// </summary>
        public void Open()
        {
            if (!File.Exists(dataSource))
            {
                throw new FileNotFoundException("找不到工作簿", dataSource);
            }
        }

        public void Dispose() { }
    }

    public class OleDbDataAdapter
    {
        private readonly string selectCommandText;
        private readonly DbConnectionStringBuilder settings;

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
        {
            this.selectCommandText = selectCommandText;
            settings = new DbConnectionStringBuilder { ConnectionString = selectConnectionString };
        }

        //读取 "select * from [工作表名$]" 指定的工作表; HDR=yes 时第一行是列名
        public int Fill(DataSet dataSet, string srcTable)
        {
            // Only the sheet name inside [name$] is taken from the command; a column list or WHERE
            // clause is ignored, whereas the real adapter runs the whole query.
            string sheet = Regex.Match(selectCommandText, @"\[(.+)\$\]").Groups[1].Value;
            bool hdr = !Regex.IsMatch(settings.ContainsKey("Extended Properties") ? (string)settings["Extended Properties"] : "", @"HDR\s*=\s*no", RegexOptions.IgnoreCase);
            using (var stream = File.OpenRead((string)settings["Data Source"]))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                while (!string.Equals(reader.Name, sheet, StringComparison.OrdinalIgnoreCase))
                {
                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException("找不到工作表 " + sheet);
                    }
                }
                var table = dataSet.Tables.Add(srcTable);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add("F" + (i + 1));
                }
                bool first = hdr;
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                    }
                    if (first)
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            if ((string)values[i] != "") table.Columns[i].ColumnName = (string)values[i];
                        }
                        first = false;
                        continue;
                    }
                    table.Rows.Add(values);
                }
                return table.Rows.Count;
            }
        }
    }
}
