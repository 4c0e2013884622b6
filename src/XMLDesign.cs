using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// One design sheet read from XML, for packing into a DesignTable: each root/data element is a row
/// and its child elements are the row's cells in column order. Cell 0 holds the row's id; rows whose
/// cell 0 is not an id (a header row, for example) are left out.
/// </summary>
public class XMLDesign
{
    private Dictionary<uint, Dictionary<int, string>> _rows = new Dictionary<uint, Dictionary<int, string>>();
    private int _maxID = -1;

    public XMLDesign(string xmlText)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(xmlText));
        foreach (XmlNode rowNode in doc.SelectNodes("root/data"))
        {
            Dictionary<int, string> cells = new Dictionary<int, string>();
            foreach (XmlNode cellNode in rowNode.ChildNodes)
            {
                if (cellNode.NodeType == XmlNodeType.Element)
                {
                    cells.Add(cells.Count, cellNode.InnerText);
                }
            }
            uint id;
            if (cells.Count == 0 || !uint.TryParse(cells[0], out id) || id > int.MaxValue)
            {
                continue;
            }
            // The first row with an id wins.
            if (_rows.ContainsKey(id))
            {
                continue;
            }
            _rows.Add(id, cells);
            if ((int)id > _maxID)
            {
                _maxID = (int)id;
            }
        }
    }

    /// <summary>
    /// The highest row id, or -1 for a sheet without rows.
    /// </summary>
    public int MaxID
    {
        get { return _maxID; }
    }

    public bool CheckItemID(uint id)
    {
        return _rows.ContainsKey(id);
    }

    /// <summary>
    /// The cells of the row with that id, keyed by column index (0 is the id).
    /// </summary>
    public IDictionary<int, string> GetIDDataList(uint id)
    {
        return _rows[id];
    }
}
