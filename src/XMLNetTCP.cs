using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Text;

public class XMLNetTCP
{
    public XmlDocument profileDocument;
//Last known filespec of the profile file
    public string profileFileSpec;
//split entries into levels at '/'
    public bool simplePath;
//reference to incoming stream level to allow us to get to the data at the top level
    public MemoryStream stream;
//for tcp mode
    public XmlTextWriter tr;

    public XMLNetTCP(MemoryStream memstream, bool simplePath)
    {
    this.simplePath = simplePath;
    this.stream = memstream;
    //********* MUST set this type for tcp ops *********
    this.profileDocument = new XmlDocument();
    // The writer is bound to the stream once, so every SaveToBuff appends to whatever the stream
    // already holds.
    this.tr = new XmlTextWriter(stream, System.Text.Encoding.ASCII);
    }

//Load the profile file into the document
    public bool Load()
    {
    bool success = true;
    XmlException e = null;
    try
    {
        // Only XmlException is caught; a missing file or a null profileFileSpec throws to the
        // caller.
        this.profileDocument.Load(profileFileSpec);
    }
    catch (XmlException e1)
    {
        e = e1;
        MessageBox.Show("Warning - " + e.Message, "XMLNetProfile");
        success = false;
    }
    return success;
    }

//Save the profile file from the document
    public bool Save()
    {
    XmlTextWriter writer = null;
    bool success = true;
    XmlException e = null;
    try
    {
        writer = new XmlTextWriter(this.profileFileSpec, System.Text.Encoding.UTF8);
        writer.Formatting = Formatting.Indented;
        this.profileDocument.WriteContentTo(writer);
    }
    catch (XmlException e1)
    {
        e = e1;
        MessageBox.Show("Warning - " + e.Message, "XMLNetProfile");
        success = false;
    }
    finally
    {
        if (writer != null) writer.Close();
    }
    return success;
    }

//Save the profile file from the document.use for tcp ops
    public bool SaveToBuff()
    {
    bool success = true;
    XmlException e = null;
    try
    {
    this.tr.Formatting = Formatting.Indented;
    // Only XmlException is caught, so I/O errors from the stream reach the caller.
    this.profileDocument.Save(tr);
    // Rewinding lets the caller read the buffer from the start.
    this.stream.Seek(0, SeekOrigin.Begin);
    }
    catch (XmlException e1)
    {
    e = e1;
    MessageBox.Show("Warning - " + e.Message, "XMLNetProfile");
    success = false;
    }
    return success;
    }


//Read a Boolean setting from the given entry with a default value
    public bool ReadBool(string entry, bool defaultValue)
    {
    bool success;
    XmlNode node = null;
    node = this.FindEntry(entry);
    success = defaultValue;
    if (node != null)
    {
        // Only the exact text "True" reads as true; any other text, including "true", reads as
        // false. The default applies only when the entry is missing.
        if (node.InnerText == "True")
        {
            success = true;
        }
        else
        {
            success = false;
        }
    }
    return success;
    }
//Read a Boolean setting from the given entry
    public bool ReadBool(string entry)
    {
    bool success = this.ReadBool(entry, false);
    return success;
    }

//Read an Integer setting from the given entry with a default value
    public int ReadInt(string entry, int defaultValue)
{
    XmlNode node = null;
    node = this.FindEntry(entry);
    int success = defaultValue;
    if (node != null)
    {
        // Text that is not a whole number, or that does not fit in an int, makes Convert throw
        // instead of returning the default.
        success = Convert.ToInt32(node.InnerText);
    }
    return success;
}
//Read an Integer setting from the given entry
    public int ReadInt(string entry)
{
    int success = this.ReadInt(entry, 0);
    return success;
}

//Read a Double setting from the given entry with a default value
    public double ReadDouble(string entry, double defaultValue)
{
    XmlNode node = null;
    node = this.FindEntry(entry);
    double success = defaultValue;
    if (node != null)
    {
        // Convert parses with the current culture, the same culture ToString uses when the value
        // is written.
        success = Convert.ToDouble(node.InnerText);
    }
    return success;
}
//Read a Double setting from the given entry
    public double ReadDouble(string entry)
{
    double success = this.ReadDouble(entry, 0.0);
    return success;
}

//Read a String setting from the given entry with a default value
    public string ReadString(string entry, string defaultValue)
    {
    string success;
    XmlNode node = null;
    success = null;
    node = this.FindEntry(entry);
    success = defaultValue;
    if (node != null)
    {
        success = node.InnerText;
    }
    return success;
    }

//Read a String setting from the given entry
    public string ReadString(string entry)
    {
    string success = this.ReadString(entry, "");
    return success;
    }

//Write a Boolean setting into the given entry
    public void WriteBool(string entry, bool value)
{
    bool value2 = value;
    this.WriteString(entry, value2.ToString());
}

//Write an Integer setting into the given entry
    public void WriteInt(string entry, int value)
{
    int value2 = value;
    this.WriteString(entry, value2.ToString());
}

//Write an Integer setting into the given entry
    public void WriteInt64(string entry, long value)
{
    long value2 = value;
    this.WriteString(entry, value2.ToString());
}

//Write a Double setting into the given entry
    public void WriteDouble(string entry, double value)
{
    double value2 = value;
    // ToString uses the current culture, so a profile written under one decimal separator may not
    // parse under another.
    this.WriteString(entry, value2.ToString());
}

//Write a String setting into the given entry
    public void WriteString(string entry, string value)
    {
    this.SetEntry(entry, value);
    }

//Find the node for the given entry
    public XmlNode FindEntry(string entry)
    {
    XmlNode success;
    XmlNode node = null;
    StringEnumerator enumerator = null;
    StringCollection list = null;
    char[] splitSeparator = null;
    enumerator = null;
    string section = null;
    success = null;
    list = new StringCollection();
    splitSeparator = new char[1];
    splitSeparator[0] = '/';
    node = this.profileDocument.DocumentElement;
    if (this.simplePath)
    {
        // With simplePath, "Axis/X/Scale" is looked up as three nested levels; without it, the
        // whole string must match one direct child name of the root.
        list.AddRange(entry.Split(splitSeparator));
    }
    else
    {
        list.Add(entry);
    }
    enumerator = list.GetEnumerator();
    try
    {
        while (enumerator.MoveNext())
        {
            section = enumerator.Current;
            if (node != null)
            {
                // Only the first child whose name matches is followed, so duplicate names at one
                // level are never reached.
                success = node.FirstChild;
                while (success != null)
                {
                    if (success.Name == section)
                    {
                        break;
                    }
                    success = success.NextSibling;
                }
                // Once a level misses, node stays null and the remaining sections are skipped, so
                // the result is null.
                node = success;
            }
        }
    }
    finally
    {
        System.IDisposable disposable1 = enumerator as System.IDisposable;
        if (disposable1 != null)
        {
            disposable1.Dispose();
        }
    }
    return node;
    }

//Set the given entry node to a value
    public void SetEntry(string entry, string innerText)
    {
    XmlNode success;
    XmlNode node = null;
    StringEnumerator enumerator = null;
    StringCollection list = null;
    string section;
    char[] splitSeparator = null;
    node = null;
    enumerator = null;
    section = null;
    success = null;
    list = new StringCollection();
    splitSeparator = new char[1];
    splitSeparator[0] = '/';
    node = this.profileDocument.DocumentElement;
    if (node == null)
    {
        // An empty document gets a root named TORREVIK before any path is built, because levels need
        // a parent node.
        node = this.profileDocument.CreateElement("TORREVIK");
        this.profileDocument.AppendChild(node);
    }
    if (this.simplePath)
    {
        list.AddRange(entry.Split(splitSeparator));
    }
    else
    {
        list.Add(entry);
    }
    enumerator = list.GetEnumerator();
    try
    {
        while (enumerator.MoveNext())
        {
            section = enumerator.Current;
            // Missing levels are created as elements on the way down, so writing "A/B" to an empty
            // profile builds <TORREVIK><A><B>value</B></A></TORREVIK>.
            success = node.FirstChild;
            while (success != null)
            {
                if (success.Name == section)
                {
                    break;
                }
                success = success.NextSibling;
            }
            if (success == null)
            {
                success = this.profileDocument.CreateElement(section);
                node.AppendChild(success);
            }
            node = success;
        }
    }
    finally
    {
        System.IDisposable disposable1 = enumerator as System.IDisposable;
        if (disposable1 != null)
        {
            disposable1.Dispose();
        }
    }
    // Setting InnerText replaces every child of the final node with a single text node.
    node.InnerText = innerText;
    }
}
