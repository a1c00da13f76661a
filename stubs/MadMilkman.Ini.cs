// Small working replacement for the MadMilkman.Ini library, which no registry here serves: only the
// members that TreasureMapGTAV calls. IniParser (ini-parser-netstandard) does the reading and writing.
using System;
using System.Collections.Generic;
using System.Text;
using IniParser;
using IniParser.Model;

namespace MadMilkman.Ini
{
    public class IniFile
    {
        private static readonly Encoding encoding = new UTF8Encoding(false);
        private IniData data = new IniData();

        public IniCollection<IniSection> Sections
        {
            get { return new IniCollection<IniSection>("section", name => data.Sections.ContainsSection(name) ? new IniSection(data.Sections[name]) : null); }
        }

        public void Load(string path)
        {
            data = new FileIniDataParser().ReadFile(path, encoding);
        }

        public void Save(string path)
        {
            new FileIniDataParser().WriteFile(path, data, encoding);
        }
    }

    public class IniSection
    {
        private readonly KeyDataCollection keys;

        internal IniSection(KeyDataCollection keys)
        {
            this.keys = keys;
        }

        public IniCollection<IniKey> Keys
        {
            get { return new IniCollection<IniKey>("key", name => keys.ContainsKey(name) ? new IniKey(keys, name) : null); }
        }
    }

    public class IniKey
    {
        private readonly KeyDataCollection keys;
        private readonly string name;

        internal IniKey(KeyDataCollection keys, string name)
        {
            this.keys = keys;
            this.name = name;
        }

        public string Value
        {
            get { return keys[name]; }
            set { keys[name] = value; }
        }
    }

    /// <summary>Sections or keys by name; a name that the file lacks throws.</summary>
    public class IniCollection<T> where T : class
    {
        private readonly string kind;
        private readonly Func<string, T> find;

        internal IniCollection(string kind, Func<string, T> find)
        {
            this.kind = kind;
            this.find = find;
        }

        public T this[string name]
        {
            get
            {
                T item = find(name);
                if (item == null) throw new KeyNotFoundException("The file has no " + kind + " '" + name + "'.");
                return item;
            }
        }
    }
}
