/*
 * Holds one raw log page with its format byte and parses it with the page parser LogDataParser
 * finds for that format; an unknown format yields an empty list.
 */
namespace galsaVex.Driver.Log;

public class LogDataPage
{
    public byte FormatId { get; set; }
    public byte[]? PageData { get; set; }

    public List<LogDataEntry> Parse()
    {
        var list = new List<LogDataEntry>();

#pragma warning disable CS8604 // Mögliches Nullverweisargument.
        var parseFunc = LogDataParser.FindPageParseFunc(this.FormatId);
        if (parseFunc != null)
            list = parseFunc(this.PageData);
#pragma warning restore CS8604 // Mögliches Nullverweisargument.

        return list;
    }
}
