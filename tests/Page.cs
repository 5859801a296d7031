/*
 * Scrapes the HTML the screen returns and replays the requests a browser would send from it. Get
 * makes the first GET. Fields rebuilds the posted form from the markup. Click, Pick and Post turn
 * that form, the event fields and any typed changes into a URL-encoded POST body, and each returns
 * a new Page. A Page never changes after it is built, so one page can be clicked several ways.
 * Every regex expects the exact attribute order and double quoting that the screen writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework.UI;
using Ixlelin.UserPanel;

namespace UID02203B.Tests
{
    /// <summary>A page of the screen, and the requests a browser makes from it, through the host's Execute.</summary>
    public class Page
    {
        public readonly string Html;

        private Page(string html)
        {
            Html = html;
        }

        public static Page Get(string query)
        {
            return new Page(WebHost.Execute(() => new UID02203BUI(), "GET", "/UID02203B.aspx?" + query, ""));
        }

        /// <summary>The form's fields as it posts them: inputs (a check box only when checked), text areas, selects.</summary>
        public Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Type, name and value must appear in that order; group 4 holds the rest of the tag,
            // where " checked" is looked for.
            foreach (Match input in Regex.Matches(Html, "<input type=\"(\\w+)\" name=\"([^\"]*)\" value=\"([^\"]*)\"([^>]*)>"))
            {
                // An unchecked check box is left out, as a browser leaves it out; a later tag with
                // the same name overwrites an earlier one.
                if (input.Groups[1].Value != "checkbox" || input.Groups[4].Value.Contains(" checked")) fields[Decode(input.Groups[2].Value)] = Decode(input.Groups[3].Value);
            }
            // Only the text is HTML-decoded, not the name; a text area whose text holds a "<" is
            // not matched.
            foreach (Match area in Regex.Matches(Html, "<textarea name=\"([^\"]*)\"[^>]*>([^<]*)</textarea>")) fields[area.Groups[1].Value] = Decode(area.Groups[2].Value);
            // The lazy match stops at the first closing tag, and without Singleline a select that
            // spans lines is skipped.
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\">(.*?)</select>"))
            {
                Match chosen = Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\" selected>");
                // With no selected option the first option's value is posted, as a browser does; a
                // select with no options gives an empty string, because a failed match's group
                // value is empty.
                fields[select.Groups[1].Value] = Decode(chosen.Success ? chosen.Groups[1].Value : Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\"").Groups[1].Value);
            }
            return fields;
        }

        public string this[string name]
        {
            // A name the form does not post throws KeyNotFoundException, for example an unchecked
            // check box.
            get { return Fields()[name]; }
        }

        public bool Editable(string name)
        {
            // Only the first input or text area with that name is checked; if none matches, Value
            // is empty and the field counts as editable.
            return !Regex.Match(Html, "<(input|textarea)[^>]* name=\"" + name + "\"[^>]*>").Value.Contains(" readonly");
        }

        public List<string> Buttons()
        {
            return Regex.Matches(Html, "<button [^>]*>([^<]*)</button>").Cast<Match>().Select(button => button.Groups[1].Value).ToList();
        }

        /// <summary>The grid rows' cells, the current row marked with a leading "&gt;".</summary>
        public List<string> Grid()
        {
            // Only rows with an onclick are read, so header rows drop out; cells are joined by
            // single spaces, so an empty last cell leaves a trailing space, as in ">AP0001-004 4
            // HKD 6001 D 25 25 ".
            return Regex.Matches(Html, "<tr( class=\"current\")? onclick=[^>]*>(.*?)</tr>").Cast<Match>()
                .Select(row => (row.Groups[1].Success ? ">" : "") + string.Join(" ", Regex.Matches(row.Groups[2].Value, "<td>([^<]*)</td>").Cast<Match>().Select(cell => Decode(cell.Groups[1].Value)))).ToList();
        }

        /// <summary>Clicks a toolbar button as its script does; changes are name, value pairs typed first.</summary>
        public Page Click(string caption, params string[] changes)
        {
            // The caption is matched as inner text and the third zzEvent argument must be empty;
            // the last argument, true or false, decides whether new-record fields are blanked.
            Match button = Regex.Match(Html, "onclick=\"zzEvent\\('([^']*)','([^']*)','',(true|false)\\)\">" + caption + "</button>");
            if (!button.Success) throw new InvalidOperationException("no button " + caption);
            return Post(button.Groups[1].Value, button.Groups[2].Value, "", button.Groups[3].Value == "true", changes);
        }

        /// <summary>Clicks the i-th grid row.</summary>
        public Page Pick(int row)
        {
            // The row index is zero-based over the rows' pick events, and an index past the last
            // row throws.
            string key = Regex.Matches(Html, "zzEvent\\('RETRIEVE:PICKUP','VIEW','([^']*)'\\)")[row].Groups[1].Value;
            return Post("RETRIEVE:PICKUP", "VIEW", key, false);
        }

        public Page Post(string args, string status, string opts, bool emptyFields, params string[] changes)
        {
            Dictionary<string, string> fields = Fields();
            if (emptyFields)
            {
                // The name attribute must come before the zzNew class for the field to be blanked.
                foreach (Match field in Regex.Matches(Html, "name=\"([^\"]*)\"[^>]* class=\"zzNew\"")) fields[field.Groups[1].Value] = "";
            }
            // The event fields are set after scraping, so they replace whatever the page held
            // under those names.
            fields["ZZEventArgs"] = args;
            fields["ZZEventStatus"] = status;
            fields["ZZEventOpts"] = opts;
            // Changes come in name, value pairs and are applied last, so they override both
            // scraped and event fields.
            for (int i = 0; i < changes.Length; i += 2) fields[changes[i]] = changes[i + 1];
            string body = string.Join("&", fields.Select(field => HttpUtility.UrlEncode(field.Key) + "=" + HttpUtility.UrlEncode(field.Value)));
            return new Page(WebHost.Execute(() => new UID02203BUI(), "POST", "/UID02203B.aspx", body));
        }

        private static string Decode(string text)
        {
            return HttpUtility.HtmlDecode(text);
        }
    }
}
