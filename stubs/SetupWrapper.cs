// Stand-in for XUtils.Setup.SetupWrapper<T>, the maker's own utility library, which no registry
// serves. Written from Form1's calls: it keeps one T in an XML file under InPath/FilePath/FileName.
using System.IO;
using System.Xml.Serialization;

namespace XUtils.Setup
{
    public class SetupWrapper<T> where T : new()
    {
        readonly bool createPath;

        public SetupWrapper(bool createPath)
        {
            this.createPath = createPath;
        }

        public string InPath { get; set; }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public bool IsLoaded { get; private set; }

        public T Items { get; private set; }

        /// <summary>
        /// Reads the file into Items. Where it is missing, or overwrite is true, writes the
        /// defaults of a new T there instead.
        /// </summary>
        public void LoadOrCreate(bool overwrite)
        {
            string dir = Path.Combine(InPath, FilePath);
            string file = Path.Combine(dir, FileName);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            if (!overwrite && File.Exists(file))
            {
                using (FileStream stream = File.OpenRead(file))
                    Items = (T)serializer.Deserialize(stream);
            }
            else
            {
                if (createPath)
                    Directory.CreateDirectory(dir);
                Items = new T();
                using (FileStream stream = File.Create(file))
                    serializer.Serialize(stream, Items);
            }
            IsLoaded = true;
        }
    }
}
