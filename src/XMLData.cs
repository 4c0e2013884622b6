using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// The text of an XML text asset, read a slice of nodes at a time. Once IsReadyQuantum reports the
/// whole text read, readStrings gives the texts of the elements found at a path.
/// </summary>
public class XMLData
{
    private XmlReader _reader;
    private bool _ready;
    // Names and own texts of the elements open at the reader's place, outermost first.
    private List<string> _openNames = new List<string>();
    private List<StringBuilder> _openTexts = new List<StringBuilder>();
    // Element path such as "root/data" -> the texts of those elements, in document order.
    private Dictionary<string, List<string>> _strings = new Dictionary<string, List<string>>();

    public XMLData(string text)
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreComments = true;
        settings.IgnoreProcessingInstructions = true;
        settings.DtdProcessing = DtdProcessing.Ignore;
        _reader = XmlReader.Create(new StringReader(text), settings);
    }

    /// <summary>
    /// Reads at most quantum more nodes and tells whether the whole text has been read. Malformed
    /// XML throws XmlException.
    /// </summary>
    public bool IsReadyQuantum(int quantum)
    {
        for (int i = 0; i < quantum && !_ready; i++)
        {
            if (!_reader.Read())
            {
                _reader.Close();
                _ready = true;
                break;
            }
            switch (_reader.NodeType)
            {
                case XmlNodeType.Element:
                    bool isEmpty = _reader.IsEmptyElement;
                    _openNames.Add(_reader.Name);
                    _openTexts.Add(new StringBuilder());
                    if (isEmpty)
                    {
                        CloseElement();
                    }
                    break;
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                case XmlNodeType.SignificantWhitespace:
                    if (_openTexts.Count > 0)
                    {
                        _openTexts[_openTexts.Count - 1].Append(_reader.Value);
                    }
                    break;
                case XmlNodeType.EndElement:
                    CloseElement();
                    break;
            }
        }
        return _ready;
    }

    private void CloseElement()
    {
        int last = _openNames.Count - 1;
        string path = string.Join("/", _openNames);
        if (!_strings.ContainsKey(path))
        {
            _strings.Add(path, new List<string>());
        }
        _strings[path].Add(_openTexts[last].ToString());
        _openNames.RemoveAt(last);
        _openTexts.RemoveAt(last);
    }

    /// <summary>
    /// The own texts of the elements at path (element names from the root, "/"-separated, e.g.
    /// "root/data"), in document order, untrimmed. Empty when there are none or the text is not
    /// read yet.
    /// </summary>
    public List<string> readStrings(string path)
    {
        if (_strings.ContainsKey(path))
        {
            return new List<string>(_strings[path]);
        }
        return new List<string>();
    }
}
