/*
 * Collects one table of cells per layout, turns each into a worksheet and saves them all as an
 * .xlsx package in the temp folder. Both public overloads go through Generate, which reuses each
 * result given at the layout's position, asks the server service for any that is missing, and can
 * add a last sheet listing the selection. WriteWorkbook then builds the package: a workbook part
 * linked from the package root, plus one worksheet part per table that the workbook refers to by
 * relationship id. WriteWorksheet writes finite numbers as numeric cells and every other value as
 * inline text, so the workbook needs no shared string or style parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml;
using BoardBaseClasses;
using BoardExcelUtilities;
using BoardSharedStructures;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// Exports layouts to an Excel workbook (.xlsx): one worksheet per layout with the table
    /// the layout computes (headings, member descriptions and values), optionally followed by a
    /// worksheet listing the selection the values were computed with.
    /// </summary>
    public static class ReportingUtilities
    {
        /// <summary>
        /// XML namespaces, content types and relationship types of the Open XML spreadsheet format,
        /// which Excel needs in order to recognise the parts of the package.
        /// </summary>
        private const string SpreadsheetNamespace = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private const string RelationshipNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private const string WorkbookContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml";
        private const string WorksheetContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";
        private const string OfficeDocumentRelationship = RelationshipNamespace + "/officeDocument";
        private const string WorksheetRelationship = RelationshipNamespace + "/worksheet";

        /// <summary>
        /// First row of a layout response that the export writes: the column headings (row 0
        /// holds the members of the columns, column 0 those of the rows).
        /// </summary>
        private const int FirstExportedRow = 1;

        /// <summary>
        /// Exports <paramref name="layouts"/> with the selection <paramref name="filters"/> of the
        /// screen <paramref name="screenName"/>, and opens the workbook.
        /// </summary>
        /// <param name="filters">The selection the layouts are computed with.</param>
        /// <param name="screenName">Name of the screen, used for the file name.</param>
        /// <param name="layouts">The layouts to export.</param>
        /// <param name="responses">The results already computed, at the same positions as the
        /// layouts; a missing or null result is computed now.</param>
        /// <param name="properties">The settings of the exporting controls, at the same
        /// positions; the workbook holds values only, so they do not change it.</param>
        /// <returns>The path of the workbook.</returns>
        public static string GenerateExcelWorkbook(ClientFilters filters, string screenName, List<Layout> layouts,
                                                   List<LayoutResponse> responses, List<ControlConfigurationProperties> properties)
        {
            // Runs without the selection sheet and always opens the workbook once it is written.
            return Generate(filters, Guid.Empty, screenName, layouts, responses, false, false);
        }

        /// <summary>
        /// Exports <paramref name="layouts"/> of <paramref name="screen"/>, computed with the
        /// screen's selection.
        /// </summary>
        /// <param name="screen">The screen of the layouts.</param>
        /// <param name="layouts">The layouts to export.</param>
        /// <param name="responses">The results already computed, at the same positions as the
        /// layouts; a missing or null result is computed now.</param>
        /// <param name="properties">The settings of the exporting controls, at the same
        /// positions; the workbook holds values only, so they do not change it.</param>
        /// <param name="includeSelection">Adds a worksheet listing the selection.</param>
        /// <param name="saveOnly">Writes the workbook without opening it.</param>
        /// <returns>The path of the workbook.</returns>
        public static string GenerateExcelWorkbook(Screen screen, List<Layout> layouts, List<LayoutResponse> responses,
                                                   List<ControlConfigurationProperties> properties, bool includeSelection, bool saveOnly)
        {
            if (screen == null)
            {
                throw new ArgumentNullException("screen");
            }
            // The screen's Guid and name go to the server with any layout that still has to be
            // computed.
            return Generate(screen.Filters, screen.Guid, screen.ScreenName, layouts, responses, includeSelection, saveOnly);
        }

        private static string Generate(ClientFilters filters, Guid screenId, string screenName, List<Layout> layouts,
                                       List<LayoutResponse> responses, bool includeSelection, bool saveOnly)
        {
            if (layouts == null)
            {
                throw new ArgumentNullException("layouts");
            }
            // Replaced by an empty selection, so that computing layouts and reading
            // filters.Selections in GetSelectionTable have something to work on.
            filters = filters ?? new ClientFilters();
            var sheets = new List<KeyValuePair<string, List<List<object>>>>();
            for (int i = 0; i < layouts.Count; i++)
            {
                Layout layout = layouts[i];
                // A layout with no CoreLayout gets no sheet, but the index i still advances, so
                // positional responses and default titles keep matching the input list.
                if (layout == null || layout.CoreLayout == null)
                {
                    continue;
                }
                // A response list shorter than the layout list is allowed; each layout past its
                // end is computed now, just like one with a null entry.
                LayoutResponse response = responses != null && i < responses.Count ? responses[i] : null;
                if (response == null)
                {
                    response = ServiceLocator.BoardServerService.ExecuteLayout(layout.CoreLayout, filters, null, screenId, screenName);
                }
                // An untitled layout is named after its 1-based position, e.g. the third layout
                // becomes the localized "Layout" followed by " 3"; GetSheetName cleans the title
                // later.
                string title = string.IsNullOrWhiteSpace(layout.CoreLayout.Title) ? Localize.Me("Layout") + " " + (i + 1) : layout.CoreLayout.Title.CapsuleWithCheckDesignMode();
                sheets.Add(new KeyValuePair<string, List<List<object>>>(title, GetTable(response)));
            }
            if (includeSelection)
            {
                sheets.Add(new KeyValuePair<string, List<List<object>>>(Localize.Me("Selection"), GetSelectionTable(filters, layouts)));
            }

            // The timestamp uses the invariant culture, so the digits in the file name do not
            // depend on the user's culture.
            string path = Path.Combine(Path.GetTempPath(),
                GetFileName(screenName) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".xlsx");
            WriteWorkbook(path, sheets);
            // With saveOnly, the file is only written and the caller gets the path.
            if (!saveOnly)
            {
                ExcelUtilities.OpenExcelFromPath(path);
            }
            return path;
        }

        /// <summary>
        /// The cells a layout response shows: from the headings row down, without the column of
        /// row members.
        /// </summary>
        private static List<List<object>> GetTable(LayoutResponse response)
        {
            var table = new List<List<object>>();
            // A missing response or missing values give an empty worksheet, not an error.
            if (response == null || response.Values == null)
            {
                return table;
            }
            // Only an error that comes with a message replaces the table with that message; an
            // error code with no message still exports the values.
            if (response.ErrorCode != LayoutResponse.NoError && !string.IsNullOrEmpty(response.ErrorMessage))
            {
                table.Add(new List<object> { response.ErrorMessage });
                return table;
            }
            object[,] values = response.Values;
            // Row 0 and column 0 hold members, not display cells, so both loops start at 1; e.g. a
            // 3x4 values array becomes 2 rows of 3 cells.
            for (int row = FirstExportedRow; row < values.GetLength(0); row++)
            {
                var cells = new List<object>();
                for (int column = 1; column < values.GetLength(1); column++)
                {
                    object value = values[row, column];
                    // A cell holding an array is left empty, because only a single value fits in a
                    // worksheet cell.
                    cells.Add(value is Array ? null : value);
                }
                table.Add(cells);
            }
            return table;
        }

        /// <summary>
        /// One line per selected entity of the databases of the layouts: database, entity and
        /// the descriptions of the members.
        /// </summary>
        private static List<List<object>> GetSelectionTable(ClientFilters filters, List<Layout> layouts)
        {
            // The header row is localized and counts as row 1 of the selection sheet.
            var table = new List<List<object>>
            {
                new List<object> { Localize.Me("Database"), Localize.Me("Entity"), Localize.Me("Members") },
            };
            // Distinct keeps the order in which each database first appears among the layouts, so
            // each database is listed once.
            var databases = layouts.Where(l => l != null && l.CoreLayout != null && !string.IsNullOrEmpty(l.CoreLayout.DatabaseName))
                                   .Select(l => l.CoreLayout.DatabaseName)
                                   .Distinct();
            foreach (string database in databases)
            {
                // A database with no selections adds no lines.
                List<UserSelection> selects = filters.Selections[database];
                if (selects == null)
                {
                    continue;
                }
                DataDictionary dataDictionary = BoardContext.Current.GetDataDictionary(database);
                foreach (UserSelection selection in selects.Where(s => s != null))
                {
                    // Without a dictionary or a known entity, the line shows the entity index
                    // instead of its name.
                    Entity entity = dataDictionary != null ? dataDictionary.GetEntity(selection.EntityIdx) : null;
                    // Each member costs one server lookup, so a large selection means as many
                    // calls.
                    string members = string.Join(", ", selection.ElementsList.Select(e => GetMemberText(database, selection.EntityIdx, e.ElementIdx)));
                    table.Add(new List<object> { database, entity != null ? entity.Extended : selection.EntityIdx.ToString(CultureInfo.CurrentCulture), members });
                }
            }
            return table;
        }

        private static string GetMemberText(string database, int entityIdx, int elementIdx)
        {
            Element element = ServiceLocator.BoardServerService.GetElementByIdx(database, entityIdx, elementIdx);
            // A member the server cannot find is shown by its index.
            return element != null ? element.Description : elementIdx.ToString(CultureInfo.CurrentCulture);
        }

        private static string GetFileName(string screenName)
        {
            // A blank screen name becomes "Export", which is not localized, unlike the placeholder
            // sheet name.
            string name = string.IsNullOrWhiteSpace(screenName) ? "Export" : screenName.Trim();
            foreach (char invalid in Path.GetInvalidFileNameChars())
            {
                // Every character Windows forbids in a file name becomes '_', e.g. "Sales/Q1"
                // gives "Sales_Q1".
                name = name.Replace(invalid, '_');
            }
            return name;
        }

        #region Workbook writing

        private static void WriteWorkbook(string path, List<KeyValuePair<string, List<List<object>>>> sheets)
        {
            // A workbook must hold at least one sheet, so exporting nothing still writes one empty
            // sheet.
            if (sheets.Count == 0)
            {
                sheets.Add(new KeyValuePair<string, List<List<object>>>(Localize.Me("Export"), new List<List<object>>()));
            }
            // FileMode.Create replaces any existing file at the path.
            using (Package package = Package.Open(path, FileMode.Create, FileAccess.ReadWrite))
            {
                Uri workbookUri = new Uri("/xl/workbook.xml", UriKind.Relative);
                // Excel finds the main part through the officeDocument relationship from the
                // package root, which is created next.
                PackagePart workbookPart = package.CreatePart(workbookUri, WorkbookContentType);
                package.CreateRelationship(workbookUri, TargetMode.Internal, OfficeDocumentRelationship);

                // Excel treats sheet names that differ only in case as equal, so the set ignores
                // case.
                var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var sheetEntries = new List<KeyValuePair<string, string>>();
                for (int i = 0; i < sheets.Count; i++)
                {
                    Uri sheetUri = new Uri("/xl/worksheets/sheet" + (i + 1) + ".xml", UriKind.Relative);
                    PackagePart sheetPart = package.CreatePart(sheetUri, WorksheetContentType);
                    // The worksheet relationship hangs off the workbook part, so its target is
                    // relative to /xl/; its generated Id is what the sheet element refers to.
                    PackageRelationship relationship = workbookPart.CreateRelationship(new Uri("worksheets/sheet" + (i + 1) + ".xml", UriKind.Relative), TargetMode.Internal, WorksheetRelationship);
                    // The name is made unique before the sheet is written, in sheet order, so an
                    // earlier sheet keeps the plain name and later duplicates get a numbered
                    // suffix.
                    sheetEntries.Add(new KeyValuePair<string, string>(GetSheetName(sheets[i].Key, i, usedNames), relationship.Id));
                    using (Stream stream = sheetPart.GetStream(FileMode.Create, FileAccess.Write))
                    {
                        WriteWorksheet(stream, sheets[i].Value);
                    }
                }
                using (Stream stream = workbookPart.GetStream(FileMode.Create, FileAccess.Write))
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    // UTF-8 without a byte order mark and a standalone declaration, the same as
                    // each worksheet.
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("workbook", SpreadsheetNamespace);
                    // Declares the "r" prefix once on the root, so the id attributes written below
                    // use it.
                    writer.WriteAttributeString("xmlns", "r", null, RelationshipNamespace);
                    writer.WriteStartElement("sheets", SpreadsheetNamespace);
                    for (int i = 0; i < sheetEntries.Count; i++)
                    {
                        writer.WriteStartElement("sheet", SpreadsheetNamespace);
                        writer.WriteAttributeString("name", sheetEntries[i].Key);
                        // sheetId counts from 1 in sheet order, matching the sheetN.xml part
                        // names.
                        writer.WriteAttributeString("sheetId", (i + 1).ToString(CultureInfo.InvariantCulture));
                        // Links the sheet to its part through the workbook's relationship id.
                        writer.WriteAttributeString("id", RelationshipNamespace, sheetEntries[i].Value);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
        }

        private static void WriteWorksheet(Stream stream, List<List<object>> rows)
        {
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartDocument(true);
                writer.WriteStartElement("worksheet", SpreadsheetNamespace);
                writer.WriteStartElement("sheetData", SpreadsheetNamespace);
                for (int r = 0; r < rows.Count; r++)
                {
                    writer.WriteStartElement("row", SpreadsheetNamespace);
                    writer.WriteAttributeString("r", (r + 1).ToString(CultureInfo.InvariantCulture));
                    for (int c = 0; c < rows[r].Count; c++)
                    {
                        object value = rows[r][c];
                        // Empty values get no cell element at all; the following cells still sit
                        // in the right columns because each one carries its own reference.
                        if (value == null || value is DBNull)
                        {
                            continue;
                        }
                        writer.WriteStartElement("c", SpreadsheetNamespace);
                        // The reference joins the column letters and the 1-based row, e.g. c = 2,
                        // r = 0 gives "C1".
                        writer.WriteAttributeString("r", GetColumnName(c) + (r + 1).ToString(CultureInfo.InvariantCulture));
                        if (IsNumber(value))
                        {
                            double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                            // A numeric cell must hold a finite number, so NaN and infinities
                            // become empty text cells.
                            if (double.IsNaN(number) || double.IsInfinity(number))
                            {
                                WriteText(writer, string.Empty);
                            }
                            else
                            {
                                // The "R" format with the invariant culture always writes a '.'
                                // decimal point and enough digits to read back the same double.
                                writer.WriteElementString("v", SpreadsheetNamespace, number.ToString("R", CultureInfo.InvariantCulture));
                            }
                        }
                        else if (value is DateTime)
                        {
                            // A date is written as text in the current culture's short date
                            // format, not as an Excel date serial, so Excel sees it as text.
                            WriteText(writer, ((DateTime)value).ToString("d", CultureInfo.CurrentCulture));
                        }
                        else
                        {
                            WriteText(writer, Convert.ToString(value, CultureInfo.CurrentCulture));
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        private static void WriteText(XmlWriter writer, string text)
        {
            // The type attribute has to be written before any child element, since XmlWriter only
            // accepts attributes ahead of content.
            writer.WriteAttributeString("t", "inlineStr");
            writer.WriteStartElement("is", SpreadsheetNamespace);
            writer.WriteStartElement("t", SpreadsheetNamespace);
            // xml:space="preserve" keeps leading and trailing spaces, which Excel would otherwise
            // trim.
            writer.WriteAttributeString("xml", "space", null, "preserve");
            writer.WriteString(text ?? string.Empty);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private static bool IsNumber(object value)
        {
            // Only these boxed types become numeric cells; every other value, including numeric
            // text, is written as text.
            return value is double || value is float || value is decimal || value is int || value is long || value is short || value is byte;
        }

        /// <summary>
        /// Excel column letters: 0 is A, 25 is Z, 26 is AA.
        /// </summary>
        private static string GetColumnName(int index)
        {
            var name = new StringBuilder();
            // Works in bijective base 26 on the 1-based number: for index 27, n = 28 gives 'B',
            // then n = 1 gives 'A', so the result is "AB".
            for (int n = index + 1; n > 0; n = (n - 1) / 26)
            {
                name.Insert(0, (char)('A' + (n - 1) % 26));
            }
            return name.ToString();
        }

        /// <summary>
        /// A worksheet name Excel accepts: at most 31 characters, none of : \ / ? * [ ], and not
        /// already used in the workbook.
        /// </summary>
        private static string GetSheetName(string title, int index, HashSet<string> usedNames)
        {
            var name = new StringBuilder();
            foreach (char ch in title ?? string.Empty)
            {
                // Each character that is not allowed in a sheet name becomes '_', e.g. "Q1: Sales"
                // gives "Q1_ Sales".
                name.Append(":\\/?*[]".IndexOf(ch) >= 0 ? '_' : ch);
            }
            // Spaces and apostrophes are then trimmed from both ends; a title left empty falls
            // back to "Sheet" and the 1-based position.
            string candidate = name.ToString().Trim().Trim('\'');
            if (candidate.Length == 0)
            {
                candidate = "Sheet" + (index + 1).ToString(CultureInfo.InvariantCulture);
            }
            if (candidate.Length > 31)
            {
                // The name is cut to Excel's 31-character limit before the duplicate check, so two
                // long titles that share their first 31 characters are treated as duplicates.
                candidate = candidate.Substring(0, 31);
            }
            string unique = candidate;
            // HashSet.Add returns false on a name already taken, so the loop tries " (2)", " (3)"
            // and so on until one is free, and adding it reserves it.
            for (int n = 2; !usedNames.Add(unique); n++)
            {
                string suffix = " (" + n.ToString(CultureInfo.InvariantCulture) + ")";
                // The candidate is shortened so that the name with its suffix still fits in 31
                // characters, e.g. a 31-character name keeps 27 characters plus " (2)".
                unique = (candidate.Length + suffix.Length > 31 ? candidate.Substring(0, 31 - suffix.Length) : candidate) + suffix;
            }
            return unique;
        }

        #endregion
    }
}
