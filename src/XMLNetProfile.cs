/*
 * Keeps typed settings in an in-memory XML document, under a section element one level below the
 * root. Each Read method finds its entry node through FindEntry and converts the node's text,
 * returning the default when the node is missing. Each Write method turns its value into text and
 * passes it to SetEntry, which creates any missing elements on the path. Reads return defaults
 * until Load fills the document, and Save writes the document back to the same path.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public class XMLNetProfile {

/// <summary>
/// Shared by every method: Load fills it, the Read and Write methods query and change it, and Save
/// writes it out.
/// </summary>
public XmlDocument profileDocument;
public string profileFileSpec;
public string sectionName;
/// <summary>
/// When true, an entry such as "window/width" is split at each slash into nested element names;
/// when false, the whole entry is one child name.
/// </summary>
public bool simplePath;


// -------------------------------------------

public XMLNetProfile( string profileFileSpec, string sectionName, bool simplePath ) {
    this.profileFileSpec = profileFileSpec;
    this.sectionName = sectionName;
    this.simplePath = simplePath;
    this.profileDocument = new XmlDocument();
    // With no resolver, external resources such as DTDs that the file references are not fetched.
    this.profileDocument.XmlResolver = null;
} // XMLNetProfile


public bool Load() {
    bool retval = true;
    XmlException e = null;

    try {
        // Only XmlException is caught, so a missing or unreadable file throws to the caller
        // instead of returning false.
        profileDocument.Load( profileFileSpec );
    }
    catch( XmlException tempLoc_e ) {
        e = tempLoc_e;
        MessageBox.Show( "Warning - " + e.Message, "XMLNetProfile" );
        retval = false;
    }

    return retval;

} // Load


public bool Save() {
    
    XmlTextWriter xtw = null;
    bool retval = true;
    XmlException e = null;

    try {
        // UTF-8, so that every character of a string value is kept; ASCII files read the same.
        xtw = new XmlTextWriter( profileFileSpec, Encoding.UTF8 );
        xtw.Formatting = Formatting.Indented;
        // The writer creates or overwrites the file, then every child of the document, including
        // any declaration, is written to it.
        profileDocument.WriteContentTo( xtw );
        // IO errors are not caught here.
    }
    catch( XmlException tempLoc_e ) {
        e = tempLoc_e;
        MessageBox.Show( "Warning - " + e.Message, "XMLNetProfile" );
        retval = false;
    }
    finally {
        // Closing in finally releases the file even when writing fails.
        if( xtw != null ) xtw.Close();
    }

    return retval;

} // Save


public bool ReadBool( string entry, bool defaultValue ) {

    bool retval;
    XmlNode entryNode = null;

  entryNode = FindEntry( entry );
  retval = defaultValue;
  if( !( entryNode == null ) ) {
      // The match is exact and case-sensitive against "True", the form WriteBool stores; "true" or
      // "1" reads as false even when the default is true.
      if( entryNode.InnerText == bool.TrueString.ToString() ) {
          retval = true;
      }
      else {
          retval = false;
      }
  }

  return retval;

} // ReadBool

public bool ReadBool( string entry ) {
    
  bool retval; 
  retval = ReadBool( entry, false );
  return retval;

} // ReadBool



public int ReadInt( string entry, int defaultValue ) {

    int retval;
    XmlNode entryNode = null;

    entryNode = FindEntry( entry );
    retval = defaultValue;
    if( !( entryNode == null ) ) {
        // Empty or non-numeric text throws FormatException, and out-of-range text throws
        // OverflowException.
        retval = Convert.ToInt32( entryNode.InnerText );
    }

    return retval;

} // ReadInt 


public int ReadInt( string entry ) {
    
  int retval;
  retval = ReadInt( entry, 0 );
  return retval;

}  // ReadInt


public double ReadDouble( string entry, double defaultValue ) {

    double retval;
    XmlNode entryNode = null;

    entryNode = FindEntry( entry );
    retval = defaultValue;
    if( !( entryNode == null ) ) {
        // Parsed with the current culture, as WriteDouble formats with it, so a value written
        // under a culture with comma decimals needs that culture to read back.
        retval = Convert.ToDouble( entryNode.InnerText );
    }

    return retval;

} // ReadDouble


public double ReadDouble( string entry ) {
    
  double retval;
  retval = ReadDouble( entry, 0.0 ); 
  return retval;

} // ReadDouble


public string ReadString( string entry, string defaultValue ) {

    string retval;
    XmlNode entryNode = null;

    retval = null;
    entryNode = FindEntry( entry );
    retval = defaultValue;
    if( !( entryNode == null ) ) {
        // A present but empty node yields "", not the default.
        retval = entryNode.InnerText;
    }

    return retval;

} // ReadString

public string ReadString( string entry ) {
    
  string retval; 
  retval = ReadString( entry, "" ); 
  return retval;

} // ReadString


public void WriteBool( string entry, bool value ) {
   
  bool tempLoc_value = value;
  WriteString( entry, tempLoc_value.ToString() ); 

} // WriteBool


public void WriteInt( string entry, int value ) {

  int tempLoc_value = value;
  WriteString( entry, tempLoc_value.ToString() ); 

} // WriteInt 


public void WriteDouble( string entry, double value ) {
   
  double tempLoc_value = value;
  WriteString( entry, tempLoc_value.ToString() ); 

} // WriteDouble 


public void WriteString( string entry, string value ) {

  SetEntry( entry, value ); 

} // WriteString


public XmlNode FindEntry( string entry ) {

    XmlNode retval, node;
    StringCollection sl = null;
    StringEnumerator enumerator;
    char[] sep = null;
    node = null;
    enumerator = null;

    try {
    
        string s;
        retval = null;
        s = null;

       sl = new StringCollection();
        sep = new char[1]; 

        sep[0] = '/'; 

        // The path always starts with sectionName, so the search runs from the root's children;
        // the root's own name is never checked.
        node = profileDocument.DocumentElement;
        sl.Add( sectionName );

        if( simplePath ) {
            sl.AddRange( entry.Split( sep ) );
        }
        else {
            sl.Add( entry ); 
        }

        enumerator = sl.GetEnumerator();

        // Traverse the entire entry path either until we end
        // up with a node that we couldn't find
        while( enumerator.MoveNext()) {
            s = enumerator.Current;
            if( !( node == null ) ) {

            // Only direct children are scanned and the first matching Name wins; with no match
            // node becomes null and the remaining steps are skipped.
            retval = node.FirstChild;
            while( !( retval == null ) ) {
                if( retval.Name == s ) {
                    break;
                }
                retval = retval.NextSibling;
            }
                node = retval;
            }
        }

    // Example: section "app", simplePath true, entry "window/width" walks root, app, window,
    // width, and returns width or null if any step is missing.
    return node;
    }
    finally { 
        if( enumerator is IDisposable ){ ( (IDisposable) enumerator ).Dispose();
        }
    }

} // FindEntry


public void SetEntry( string entry, string innerText ) {

    XmlNode retval, node;
    StringCollection sl = null;
    StringEnumerator enumerator;
    string s;
    char[] sep = null;
    node = null;
    enumerator = null;
    s = null;
    retval = null;

    sl = new StringCollection();
    sep = new char[1];
    sep[0] = '/';
    node = this.profileDocument.DocumentElement;
    // An empty document, as when Load was never called, gets a new root element to build the path
    // under.
    if( node == null ) {
        node = profileDocument.CreateElement( "profile" );
        profileDocument.AppendChild(node);
    }
    sl.Add( sectionName );
    if( simplePath ) {
        sl.AddRange( entry.Split( sep ) );
    }
    else {
        sl.Add( entry ); 
    }

    enumerator = sl.GetEnumerator();

    try {
        // Traverse the entire entry path either until we end
        // up with a node that we couldn't find
        while( enumerator.MoveNext()) {
            s = enumerator.Current;
            retval = node.FirstChild;
            while( !( retval == null ) ) {
                if( retval.Name == s ) {
                    break;
                }
                retval = retval.NextSibling;
            }
            // Create the node if we couldn't find it
            if( retval == null ) {
                // Missing steps are appended as last children; an empty document with section
                // "app", entry "window/width" and value "800" becomes profile/app/window/width
                // holding 800.
                retval = profileDocument.CreateElement(s);
                node.AppendChild( retval );
            }
            // Move to the next node in the entryPath
            node = retval;
        }
        // Setting InnerText replaces any children the leaf had with one text node.
        node.InnerText = innerText; // Set the text of the entry leaf
    }
    finally {
        if( enumerator is IDisposable ){( (IDisposable) enumerator ).Dispose();
        }
    }
} // SetEntry


} // XMLNetProfile
