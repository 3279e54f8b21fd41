/*
 * Loads the user-interface texts for one language from an XML file and exposes them as public
 * string fields. The constructor first reads every top-level child element of the file's root into
 * a dictionary keyed by tag name, then copies the needed entries into the fields. Loading must
 * come before binding, because binding only reads the dictionary. Any failure in either step
 * surfaces as an exception from the constructor, so no half-filled object is handed back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QCC_TOOL
{
    /* Language class
     * Used to load text language.
     */
    public class Language
    {
        /// <summary>
        /// Each field starts as an empty string and is overwritten by BindLanguageText with the
        /// text of the element of the same name minus the xml_ prefix.
        /// </summary>
        public string xml_labelport = "";
        public string xml_labelchip = "";
        public string xml_buttonConnect = "";
        public string xml_labelbtname = "";
        public string xml_labelbtadd = "";
        public string xml_labelbtcap = "";
        public string xml_labelbtxtal = "";
        public string xml_buttonWRName = "";
        public string xml_buttonWRAdd = "";
        public string xml_buttonWRCap = "";
        public string xml_buttonWRTrim = "";
        public string xml_buttonRdALL = "";
        public string xml_buttonWRAll = "";
        public string xml_buttonErase = "";
        public string xml_buttonReset = "";
        public string xml_buttonOpen = "";
        public string xml_buttonBurn = "";
        public string xml_buttonAutoBurn = "";
        public string xml_button_help = "";
        public string xml_button_reg = "";
        public string xml_labelreg = "";
        public string xml_reg_info = "";

        public string xml_port_ok = "";
        public string xml_port_ng = "";
        public string xml_reading = "";
        public string xml_read_ok = "";
        public string xml_read_ng = "";
        public string xml_writing = "";
        public string xml_write_ok = "";
        public string xml_write_ng = "";

        public string xml_btname_ing = "";
        public string xml_btname_ok = "";
        public string xml_bdaddr_ing = "";
        public string xml_bdaddr_ok = "";
        public string xml_loadcap_ing = "";
        public string xml_loadcap_ok = "";
        public string xml_xtaltrim_ing = "";
        public string xml_xtaltrim_ok = "";

        public string xml_resetting = "";
        public string xml_reset_ok = "";
        public string xml_reset_ng = "";

        public string xml_burning = "";
        public string xml_connect_ng = "";
        public string xml_load_fw = "";
        public string xml_read_flash_ng = "";
        public string xml_burn_ng = "";
        public string xml_burn_ok = "";

        public string xml_erasing = "";
        public string xml_erase_ok = "";
        public string xml_erase_ng = "";

        public string xml_bdaddr_ng = "";
        public string xml_net_version = "";
        public string xml_close_main = "";

        /* register */
        public string xml_reg_ok = "";
        public string xml_reg_ng = "";
        public string xml_input_reg = "";

        public string xml_help_info1 = "";
        public string xml_help_info2 = "";

        /// <summary>
        /// Filled only by XmlLoad, with the element tag name as key and the element's InnerText as
        /// value. InnerText joins the text of all descendants, so markup inside an element is
        /// flattened.
        /// </summary>
        protected Dictionary<string, string> DicLanguage = new Dictionary<string, string>();

        /// <summary>
        /// If the file for GlobalData.SystemLanguage is missing, malformed, or lacks any required
        /// element, construction throws.
        /// </summary>
        public Language()
        {
            XmlLoad(GlobalData.SystemLanguage); // load language
            BindLanguageText(); // bind text
        }

        /* Load language from XML */
        protected void XmlLoad(string language)
        {
            try
            {
                // The path is the application base directory, then the language name, then ".xml".
                // For example, "English" becomes the base directory followed by English.xml, and a
                // missing file makes Load throw.
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external resources such as DTDs referenced by the file are not
                // fetched while parsing.
                xmlDoc.XmlResolver = null;

                /* build the file path and filename */
                string filename = AppDomain.CurrentDomain.BaseDirectory + language + ".xml";

                /* open xml file */
                xmlDoc.Load(filename);
                // Only the root's direct children are read. For example,
                // <root><burn_ok>Done</burn_ok></root> yields the key "burn_ok" with the value
                // "Done", while a deeper element becomes part of its parent's text.
                XmlElement parentNode = xmlDoc.DocumentElement;

                XmlNodeList nodelist = parentNode.ChildNodes;

                foreach (XmlNode node in nodelist)
                {
                    // Add throws on a repeated element name, so two sibling elements with the same
                    // tag make the whole load fail. Comments and text nodes are not texts and are
                    // skipped.
                    if (node.NodeType == XmlNodeType.Element)
                        DicLanguage.Add(node.Name, node.InnerText);
                }
            }
            catch (Exception e)
            {
                // Loading, parsing and duplicate-key errors all reach the caller, which here is
                // the constructor.
                throw e;
            }
        }

        /* Bind language text */
        public void BindLanguageText()
        {
            // Each lookup uses the dictionary indexer, which throws KeyNotFoundException when the
            // XML has no element with that exact, case-sensitive name. Elements the file has but
            // this method never reads are ignored. Calling the method again just reassigns the
            // same values, because it does not reload the file.
            xml_labelport = DicLanguage["labelport"];
            xml_labelchip = DicLanguage["labelchip"];
            xml_buttonConnect = DicLanguage["buttonConnect"];
            xml_labelbtname = DicLanguage["labelbtname"];
            xml_labelbtadd = DicLanguage["labelbtadd"];
            xml_labelbtcap = DicLanguage["labelbtcap"];
            xml_labelbtxtal = DicLanguage["labelbtxtal"];
            xml_buttonWRName = DicLanguage["buttonWRName"];
            xml_buttonWRAdd = DicLanguage["buttonWRAdd"];
            xml_buttonWRCap = DicLanguage["buttonWRCap"];
            xml_buttonWRTrim = DicLanguage["buttonWRTrim"];
            xml_buttonRdALL = DicLanguage["buttonRdALL"];
            xml_buttonWRAll = DicLanguage["buttonWRAll"];
            xml_buttonErase = DicLanguage["buttonErase"];
            xml_buttonReset = DicLanguage["buttonReset"];
            xml_buttonOpen = DicLanguage["buttonOpen"];
            xml_buttonBurn = DicLanguage["buttonBurn"];
            xml_buttonAutoBurn = DicLanguage["buttonAutoBurn"];
            xml_button_help = DicLanguage["button_help"];
            xml_button_reg = DicLanguage["button_reg"];
            xml_labelreg = DicLanguage["labelreg"];
            xml_reg_info = DicLanguage["reg_info"];

            // Status texts follow an _ok/_ng naming pattern, and each name must appear in the XML
            // exactly as written here.
            xml_port_ok = DicLanguage["port_ok"];
            xml_port_ng = DicLanguage["port_ng"];
            xml_reading = DicLanguage["reading"];
            xml_read_ok = DicLanguage["read_ok"];
            xml_read_ng = DicLanguage["read_ng"];
            xml_writing = DicLanguage["writing"];
            xml_write_ok = DicLanguage["write_ok"];
            xml_write_ng = DicLanguage["write_ng"];

            // The _ing and _ok entries come in pairs per item, and both members of a pair must
            // exist or binding stops at the first one that is missing.
            xml_btname_ing = DicLanguage["btname_ing"];
            xml_btname_ok = DicLanguage["btname_ok"];
            xml_bdaddr_ing = DicLanguage["bdaddr_ing"];
            xml_bdaddr_ok = DicLanguage["bdaddr_ok"];
            xml_loadcap_ing = DicLanguage["loadcap_ing"];
            xml_loadcap_ok = DicLanguage["loadcap_ok"];
            xml_xtaltrim_ing = DicLanguage["xtaltrim_ing"];
            xml_xtaltrim_ok = DicLanguage["xtaltrim_ok"];

            xml_resetting = DicLanguage["resetting"];
            xml_reset_ok = DicLanguage["reset_ok"];
            xml_reset_ng = DicLanguage["reset_ng"];

            // Every assignment before a missing key has already run when the exception is thrown,
            // but the constructor never returns such a partly bound object.
            xml_burning = DicLanguage["burning"];
            xml_connect_ng = DicLanguage["connect_ng"];
            xml_load_fw = DicLanguage["load_fw"];
            xml_read_flash_ng = DicLanguage["read_flash_ng"];
            xml_burn_ng = DicLanguage["burn_ng"];
            xml_burn_ok = DicLanguage["burn_ok"];

            xml_erasing = DicLanguage["erasing"];
            xml_erase_ok = DicLanguage["erase_ok"];
            xml_erase_ng = DicLanguage["erase_ng"];

            xml_bdaddr_ng = DicLanguage["bdaddr_ng"];
            xml_net_version = DicLanguage["net_version"];
            xml_close_main = DicLanguage["close_main"];

            /* register */
            xml_reg_ok = DicLanguage["reg_ok"];
            xml_reg_ng = DicLanguage["reg_ng"];
            xml_input_reg = DicLanguage["input_reg"];

            // These two help texts are the last lookups. A file that satisfies every earlier key
            // but lacks one of them still fails here.
            xml_help_info1 = DicLanguage["help_info1"];
            xml_help_info2 = DicLanguage["help_info2"];
        }
    }
}
