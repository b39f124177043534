// Stand-in for the DCON Utility host's Document: the UI language files (Language/ID_language.txt, a "name<TAB>text"
// line a control) and the event log files (log_report/ID.log), both in folders beside the program.
using System.Collections;
using System.IO;

namespace LANNOTRA
{
    public class Document
    {
        static string Folder(string name)
        {
            string path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, name);
            Directory.CreateDirectory(path);
            return path;
        }
        static string LanguageFile(string ID, string language)
        {
            return Path.Combine(Folder("Language"), ID + "_" + language + ".txt");
        }
        // append false writes the file anew, so that it always holds the texts the dialog shows now
        public static void SaveUILanguage(string ID, string language, ArrayList tags, ArrayList values, bool append)
        {
            using (StreamWriter sw = new StreamWriter(LanguageFile(ID, language), append))
            {
                for (int i = 0; i < tags.Count; i++) sw.WriteLine(tags[i] + "\t" + values[i]);
            }
        }
        public static bool LoadLanguage(string ID, string language, ref ArrayList tags, ref ArrayList values)
        {
            string file = LanguageFile(ID, language);
            if (!File.Exists(file)) return false;
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0) continue;
                tags.Add(line.Substring(0, tab));
                values.Add(line.Substring(tab + 1));
            }
            return true;
        }
        public static void TLog(string ID, string line)
        {
            File.AppendAllText(Path.Combine(Folder("log_report"), ID + ".log"), line + System.Environment.NewLine);
        }
    }
}
