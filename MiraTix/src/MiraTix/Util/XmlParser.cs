/*
 * Turns XML response streams from the web service into model objects and builds the XML body for
 * posting an item. Each parse method loads a fresh XmlDocument with its resolver cleared, then
 * reads elements by tag name or by XPath. Most methods store that document in the shared xmlDoc
 * field, so one instance should not run two parses at once. Most parse methods close the stream
 * they are given once they have read it. Dates in responses go through parseStringToDate.
 */
using System;
using System.Xml;
using System.IO;
using System.Security;

namespace MiraTix.Util
{
    class XmlParser
    {
        /// <summary>
        /// Replaced by most parse methods on each call; it holds only the last loaded response.
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();

        public McUser parseXmlToUser(Stream xmlStream)
        {
            xmlDoc = new XmlDocument();
            // Clearing the resolver keeps Load from fetching external DTDs or entities named in
            // the response.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // Each value is the first matching element anywhere in the document, at any depth; a
            // missing tag gives a null entry and then a NullReferenceException.
            string name = xmlDoc.GetElementsByTagName("username")[0].InnerText;
            string email = xmlDoc.GetElementsByTagName("email")[0].InnerText;
            string id = xmlDoc.GetElementsByTagName("id")[0].InnerText;

            xmlStream.Close();

            McUser user = new McUser();
            user.Name = name;
            user.Email = email;
            user.Id = id;

            return user;
        }

        public McAttachmentsForm parseXmlToAttachmentsForm(Stream xmlStream)
        {
            McAttachmentsForm form = new McAttachmentsForm();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            xmlDoc.Load(xmlStream);

            // Only the first "action" and the first "fields" element are used; every child of
            // "fields" becomes one parameter, named by its tag and valued by its text.
            XmlNode actionNode = xmlDoc.GetElementsByTagName("action").Item(0);
            XmlNodeList parameterNodes = xmlDoc.GetElementsByTagName("fields").Item(0).ChildNodes;

            foreach (XmlNode parameterNode in parameterNodes)
            {
                form.AddParameter(parameterNode.Name, parameterNode.InnerText);
            }

            form.Action = actionNode.InnerText;

            return form;
        }

        public McSet[] parseXmlToSets(Stream xmlStream)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // The set count fixes the array size, but the fields below are paired by position
            // across the whole document.
            int setNodesCount = xmlDoc.GetElementsByTagName("set").Count;
            McSet[] sets = new McSet[setNodesCount];

            for (int i = 0; i < setNodesCount; i++)
            {
                McSet set = new McSet();

                // The i-th set takes the i-th "id", "user", "modified" and "title" in document
                // order, so the pairing holds only when every set has exactly one of each and no
                // other element uses those names.
                set.Id = xmlDoc.GetElementsByTagName("id")[i].InnerText;
                set.UserId = xmlDoc.GetElementsByTagName("user")[i].InnerText;
                set.Modified = parseStringToDate(xmlDoc.GetElementsByTagName("modified")[i].InnerText);
                set.Title = xmlDoc.GetElementsByTagName("title")[i].InnerText;
                sets[i] = set;
            }

            xmlStream.Close();

            return sets;
        }

        public McItemDescription[] parseXmlToItemDescriptions(Stream xmlStream) 
        {
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            int itemNodesCount = xmlDoc.GetElementsByTagName("item").Count;
            McItemDescription[] itemDescriptions = new McItemDescription[itemNodesCount];
            
            for (int i = 0; i < itemNodesCount; i++)
            {
                McItemDescription itemDescription = new McItemDescription();

                // Paired by position like the sets: with two items, item 1 gets the second "id",
                // "user" and "modified" wherever they appear inside it.
                itemDescription.Id = xmlDoc.GetElementsByTagName("id")[i].InnerText;
                itemDescription.UserId = xmlDoc.GetElementsByTagName("user")[i].InnerText;
                itemDescription.Modified = parseStringToDate(xmlDoc.GetElementsByTagName("modified")[i].InnerText);
                itemDescriptions[i] = itemDescription;
            }

            xmlStream.Close();
            return itemDescriptions;
        }

        public McItem parseXmlToItem(Stream xmlStream) 
        {
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            McItem item = new McItem();

            // An absolute path is needed because set entries also hold "id" elements; in the test
            // XML the first "id" by tag name is "__all__", not the item id.
            item.Id = xmlDoc.SelectSingleNode("/item/id").InnerText;
            // Convert.ToInt32 throws a FormatException when the version text is not a whole
            // number.
            item.Version = Convert.ToInt32(xmlDoc.GetElementsByTagName("version")[0].InnerText);
            item.CreatedAt = parseStringToDate(xmlDoc.GetElementsByTagName("created_at")[0].InnerText);
            item.UpdatedAt = parseStringToDate(xmlDoc.GetElementsByTagName("updated_at")[0].InnerText);

            string title = xmlDoc.GetElementsByTagName("title")[0].InnerText;
            string source = "";
            try
            {
                // The source element is optional: when absent, the indexer yields null, reading
                // InnerText throws, and the catch leaves source empty.
                source = xmlDoc.GetElementsByTagName("source")[0].InnerText;
            }
            catch
            {

            }
            string body = xmlDoc.GetElementsByTagName("body")[0].InnerText;
            item.Data = new McItemData(title, source, body);

            // Counts only the ids under item/sets; attachments are "child" elements too.
            int setNodesCount = xmlDoc.SelectNodes("item/sets/child/id").Count;
            string[] setIds = new string[setNodesCount];
            for (int i = 0; i < setNodesCount; i++)
            {
                // The path is relative to the document node, so it matches only when the root
                // element is "item".
                setIds[i] = xmlDoc.SelectNodes("item/sets/child/id")[i].InnerText;
            }
            item.SetIds = setIds;
            xmlStream.Close();

            return item;
        }

        internal McItemPermission[] parseXmlToPermissionsList(Stream xmlStream)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // Each child under response/permissions gives one entry from its own id and title;
            // with no children the result is an empty array.
            XmlNodeList permissions = xmlDoc.SelectNodes("/response/permissions/child");
            McItemPermission[] result = new McItemPermission[permissions.Count];

            for (int i = 0; i < result.Length; i++)
            {
                XmlNode permission = permissions.Item(i);
                string id = permission.SelectSingleNode("id").InnerText;
                string title = permission.SelectSingleNode("title").InnerText;
                result[i] = new McItemPermission(id, title);
            }

            return result;
        }

        public string parseXmlStatusToItemId(Stream xmlStream)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // Post responses carry the new item id under the "status" root.
            string itemId = xmlDoc.SelectSingleNode("/status/id").InnerText;
            xmlStream.Close();

            return itemId;
        }

        public string parseXmlReportErrorStatus(Stream xmlStream)
        {
            // Any failure while loading or reading the message gives the fixed text instead of an
            // exception.
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlStream);

                string message= xmlDoc.SelectSingleNode("/status/message").InnerText;
                xmlStream.Close();

                return message;
            }
            catch
            {
                return "Cannot retrieve message.";
            }
        }

        public string parseItemDataToXmlString(McItemData itemData, McItemPermission permissionLevel, string[] attachmentUrls) 
        {
            string attachmentsSection = "";
            // The attachments element is left out entirely when the list is null or empty.
            if (attachmentUrls != null && attachmentUrls.Length > 0)
            {
                attachmentsSection = "<attachments>";
                for (int i = 0; i < attachmentUrls.Length; i++)
                {
                    // The order attribute is the array index, so two urls give order '0' and order
                    // '1' in the array's sequence.
                    attachmentsSection += String.Format("<child order='{1}'><url>{0}</url></child>", SecurityElement.Escape(attachmentUrls[i]), i);
                }
                attachmentsSection += "</attachments>";
            }

            // Title, source and urls are XML-escaped; body goes into CDATA, where each "]]>" it
            // holds is split across two sections so that it does not end the section early.
            string[] args = new string[] { SecurityElement.Escape(itemData.Title), SecurityElement.Escape(itemData.Source), itemData.Body.Replace("]]>", "]]]]><![CDATA[>"), permissionLevel.Id, attachmentsSection };
            // Placeholders map to args by index: {0} title, {1} source, {2} body, {3} permission
            // id, {4} attachments section.
            return String.Format(
                    @"<?xml version='1.0'?>
                                        <item>
                                        <version>1</version>
                                            <permission>{3}</permission>
                                            <data>
                                                <body><![CDATA[{2}]]></body>
                                                <source>{1}</source>
                                                <title>{0}</title>
                                            </data>
                                            {4}
                                        </item>", args);
        }

        // returns string in W3C Date and Time Formats format
        private string parseDateToString(DateTime date) 
        {
            //2010-02-20T11:17:46
            return String.Format("{0:yyyy-MM-ddTHH:mm:ss}", date);
        }

        // receives string in W3C ate and Time Formats format
        // returns DateTime
        private DateTime parseStringToDate(string date) 
        {
            // DateTime.Parse follows the current culture; the ISO-style strings from the service,
            // such as "2010-02-20T11:17:46" without an offset, parse with an unspecified kind.
            return DateTime.Parse(date);
        }
    }
}
