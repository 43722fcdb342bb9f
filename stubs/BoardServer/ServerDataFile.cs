// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace BoardServer
{
    /// <summary>
    /// Fills a server from an XML file:
    /// <code>
    /// &lt;BoardServer capsulesPath="..."&gt;
    ///   &lt;Database name="Sales" readOnly="false"&gt;
    ///     &lt;Time day="true" week="false" quarter="true" firstWeekOfTheYear="FirstFourDayWeek" /&gt;
    ///     &lt;Entity name="Year" temporal="true"&gt;&lt;Member code="2024" description="2024" /&gt;&lt;/Entity&gt;
    ///     &lt;Entity name="Month" caching="true"&gt;
    ///       &lt;Member code="202401" description="Jan 2024"&gt;&lt;Parent entity="Year" code="2024" /&gt;&lt;/Member&gt;
    ///     &lt;/Entity&gt;
    ///     &lt;Cube name="Revenue" dimensions="Month"&gt;&lt;Cell members="202401" value="100" /&gt;&lt;/Cube&gt;
    ///     &lt;Cube name="Notes" text="true" dimensions="Month"&gt;&lt;Cell members="202401" text="..." /&gt;&lt;/Cube&gt;
    ///     &lt;Cube name="Memos" type="Note" dimensions="Month" /&gt;
    ///     &lt;Procedure name="Refresh" /&gt;
    ///   &lt;/Database&gt;
    /// &lt;/BoardServer&gt;
    /// </code>
    /// Parents name members added before them; cells name one member code per dimension. An
    /// entity is cached unless it says <c>caching="false"</c>.
    /// </summary>
    public static class ServerDataFile
    {
        /// <summary>
        /// Adds the databases of the file to the server.
        /// </summary>
        public static void Load(InProcessServer server, string path)
        {
            var root = XDocument.Load(path).Root;
            var capsulesPath = (string)root.Attribute("capsulesPath");
            if (!string.IsNullOrEmpty(capsulesPath))
            {
                server.CapsulesPath = capsulesPath;
            }
            foreach (var xdb in root.Elements("Database"))
            {
                var db = server.AddDatabase((string)xdb.Attribute("name"));
                db.ReadOnly = (bool?)xdb.Attribute("readOnly") ?? false;
                var xtime = xdb.Element("Time");
                if (xtime != null)
                {
                    db.Time.ActiveDay = (bool?)xtime.Attribute("day") ?? db.Time.ActiveDay;
                    db.Time.ActiveWeek = (bool?)xtime.Attribute("week") ?? db.Time.ActiveWeek;
                    db.Time.ActiveQuarter = (bool?)xtime.Attribute("quarter") ?? db.Time.ActiveQuarter;
                    var rule = (string)xtime.Attribute("firstWeekOfTheYear");
                    if (!string.IsNullOrEmpty(rule))
                    {
                        db.Time.FirstWeekOfTheYear = (CalendarWeekRule)Enum.Parse(typeof(CalendarWeekRule), rule);
                    }
                }
                foreach (var xentity in xdb.Elements("Entity"))
                {
                    var entity = db.AddEntity((string)xentity.Attribute("name"), (string)xentity.Attribute("description") ?? (string)xentity.Attribute("name"));
                    entity.IsTemporal = (bool?)xentity.Attribute("temporal") ?? false;
                    entity.Caching = (bool?)xentity.Attribute("caching") ?? true;
                    foreach (var xmember in xentity.Elements("Member"))
                    {
                        var code = (string)xmember.Attribute("code");
                        var member = entity.AddMember(code, (string)xmember.Attribute("description") ?? code);
                        foreach (var xparent in xmember.Elements("Parent"))
                        {
                            var parentEntity = Entity(db, (string)xparent.Attribute("entity"));
                            member.Parents[parentEntity.Idx] = Member(parentEntity, (string)xparent.Attribute("code")).Idx;
                        }
                    }
                }
                foreach (var xcube in xdb.Elements("Cube"))
                {
                    var dimensions = ((string)xcube.Attribute("dimensions")).Split(',').Select(n => Entity(db, n.Trim())).ToList();
                    var type = (string)xcube.Attribute("type");
                    var isText = ((bool?)xcube.Attribute("text") ?? false) || (type != null && type != "Number" && type != "Date");
                    var cube = db.AddCube((string)xcube.Attribute("name"), isText, dimensions.Select(e => e.Idx).ToArray());
                    if (type != null)
                    {
                        cube.DataType = type;
                    }
                    foreach (var xcell in xcube.Elements("Cell"))
                    {
                        var codes = ((string)xcell.Attribute("members")).Split(',');
                        if (codes.Length != dimensions.Count)
                        {
                            throw new FormatException(string.Format("A cell of the cube '{0}' needs {1} member codes.", cube.Name, dimensions.Count));
                        }
                        var members = codes.Select((c, i) => Member(dimensions[i], c.Trim()).Idx).ToArray();
                        if (isText)
                        {
                            cube.SetText((string)xcell.Attribute("text"), members);
                        }
                        else
                        {
                            cube.SetValue(double.Parse((string)xcell.Attribute("value"), CultureInfo.InvariantCulture), members);
                        }
                    }
                }
                foreach (var xprocedure in xdb.Elements("Procedure"))
                {
                    db.Procedures.Add((string)xprocedure.Attribute("name"));
                }
            }
        }

        private static ServerEntity Entity(ServerDatabase db, string name)
        {
            var entity = db.FindEntity(name);
            if (entity == null)
            {
                throw new FormatException(string.Format("The database '{0}' has no entity '{1}'.", db.Name, name));
            }
            return entity;
        }

        private static ServerMember Member(ServerEntity entity, string code)
        {
            var member = entity.FindMember(code);
            if (member == null)
            {
                throw new FormatException(string.Format("The entity '{0}' has no member '{1}'.", entity.Name, code));
            }
            return member;
        }
    }
}
