/*
 * Helpers for reading forecast XML: one copies an XmlNodeList into a List, and one parses a
 * forecast node's "from" time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

public class aWeatherTools
{
    public static List<XmlNode> ConvertXmlNodeListToList(XmlNodeList xmlNodeList)
    {
        // Copies the nodes into a new List, so later changes to the document's node list do not
        // alter it.
        List<XmlNode> output = xmlNodeList.Cast<XmlNode>().ToList();
        return output;
    }

    public static System.DateTime CalculateForecastTime(XmlNode forecast, bool useUTC)
    {
        string attr = forecast.Attributes.GetNamedItem("from").Value;
        // A yyyy-MM-ddTHH:mm:ss value becomes yyyy/MM/dd HH:mm:ss, which the invariant culture
        // parses. A missing "from" attribute throws NullReferenceException.
        System.DateTime outputDate = System.DateTime.Parse(attr.Replace('T', ' ').Replace('-', '/'), System.Globalization.CultureInfo.InvariantCulture);

        return outputDate;
    }
}
