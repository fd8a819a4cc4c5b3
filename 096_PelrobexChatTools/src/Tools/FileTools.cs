/*
 * Reads a CSV file from disk and returns JSON with its header fields and up to five data rows as a
 * preview. Each kept line passes through ParseCsvLine before the result is serialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.Json;

namespace Pelrobex.Chat.Tools.Tools
{
    public class FileTools
    {
        public async Task<String> ReadCsvFile(string filePath)
        {            
            if (!File.Exists(filePath))
            {
                return $"File not found: {filePath}";
            }
            var fileContent = await File.ReadAllTextAsync(filePath);
            // Blank lines are dropped here, so they never become the header or a sample row.
            var lines = fileContent.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);   
            if (lines.Length == 0)
            {
                return JsonSerializer.Serialize(new CsvFileInfo(Array.Empty<string>(), new List<string[]>()));
            }
            // A file with a header and ten data rows yields SampleData holding only the first five
            // of those rows.
            var info = new CsvFileInfo(ParseCsvLine(lines[0]), lines.Skip(1).Take(5).Select(ParseCsvLine).ToList());
            
            return JsonSerializer.Serialize(info);             
        }
        
        private string[] ParseCsvLine(String line)
        {
            return line.Split(',');
        }
        
        private record CsvFileInfo(string[] Fields, List<string[]> SampleData);
    }
}
