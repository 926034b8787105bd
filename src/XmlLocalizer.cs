using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace HandyOutliner {

    /// <summary>
    /// Reads one file per language from a folder; the file name is the language code ("ru.xml"):
    /// <code>
    /// &lt;language name="Русский"&gt;
    ///   &lt;string key="S_Error"&gt;Ошибка&lt;/string&gt;
    ///   &lt;form name="MainForm"&gt;
    ///     &lt;control name="saveButton" text="..." tooltip="..."/&gt;
    ///   &lt;/form&gt;
    /// &lt;/language&gt;
    /// </code>
    /// A form element is named by the class of the form or user control; the control named "$this"
    /// is the form itself. Anything missing in the current language is taken from English.
    /// </summary>
    internal class XmlLocalizer {

        private const string DefaultLanguage = "en";
        private readonly SortedDictionary<string, Language> languages = new SortedDictionary<string, Language>();

        public XmlLocalizer(string folder) {
            CurrentLanguage = DefaultLanguage;
            if (!Directory.Exists(folder)) {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "*.xml")) {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                XmlElement root = doc.DocumentElement;
                Language lang = new Language(Path.GetFileNameWithoutExtension(file), root.GetAttribute("name"));
                foreach (XmlElement element in root.SelectNodes("string")) {
                    lang.Texts[element.GetAttribute("key")] = element.InnerText;
                }
                foreach (XmlElement element in root.SelectNodes("form/control")) {
                    // Stored as "Form/control/text" and "Form/control/tooltip"; a "/" never occurs
                    // in a string key, so both share one table.
                    string prefix = ((XmlElement)element.ParentNode).GetAttribute("name") + "/" + element.GetAttribute("name") + "/";
                    foreach (string attribute in new[] { "text", "tooltip" }) {
                        if (element.HasAttribute(attribute)) {
                            lang.Texts[prefix + attribute] = element.GetAttribute(attribute);
                        }
                    }
                }
                languages[lang.Code] = lang;
            }
        }

        public IEnumerable<string> Languages {
            get { return languages.Keys; }
        }

        /// <summary>
        /// A code with no file is kept; every lookup then falls back to English.
        /// </summary>
        public string CurrentLanguage { get; set; }

        public string GetString(string key) {
            return Find(key) ?? key;
        }

        public string GetString(string key, params object[] args) {
            return string.Format(GetString(key), args);
        }

        public string GetNativeName(string lang) {
            Language info = GetLanguageInfo(lang);
            return info == null || info.NativeName.Length == 0 ? lang : info.NativeName;
        }

        /// <summary>
        /// Null for a code that has no file.
        /// </summary>
        public Language GetLanguageInfo(string lang) {
            Language info;
            return languages.TryGetValue(lang, out info) ? info : null;
        }

        public void Localize(Form form) {
            LocalizeRoot(form);
        }

        public void Localize(UserControl userControl) {
            LocalizeRoot(userControl);
        }

        private void LocalizeRoot(Control root) {
            string section = root.GetType().Name;
            root.Text = Find(section + "/$this/text") ?? root.Text;
            LocalizeChildren(section, root);
        }

        /// <summary>
        /// A nested user control is localized from its own section, not from the one of the form
        /// that holds it.
        /// </summary>
        private void LocalizeChildren(string section, Control parent) {
            foreach (Control control in parent.Controls) {
                if (control is UserControl) {
                    LocalizeRoot(control);
                }
                else {
                    string text = Find(section + "/" + control.Name + "/text");
                    if (text != null) {
                        control.Text = text;
                    }
                    LocalizeChildren(section, control);
                }
            }
            if (parent is ToolStrip) {
                LocalizeItems(section, ((ToolStrip)parent).Items);
            }
            if (parent.ContextMenuStrip != null) {
                LocalizeItems(section, parent.ContextMenuStrip.Items);
            }
        }

        private void LocalizeItems(string section, ToolStripItemCollection items) {
            foreach (ToolStripItem item in items) {
                string prefix = section + "/" + item.Name + "/";
                string text = Find(prefix + "text");
                if (text != null) {
                    item.Text = text;
                }
                // Setting ToolTipText only when given keeps an automatic tooltip automatic.
                string toolTip = Find(prefix + "tooltip");
                if (toolTip != null) {
                    item.ToolTipText = toolTip;
                }
                if (item is ToolStripDropDownItem) {
                    LocalizeItems(section, ((ToolStripDropDownItem)item).DropDownItems);
                }
            }
        }

        /// <summary>
        /// Null when neither the current language nor English has the key.
        /// </summary>
        private string Find(string key) {
            foreach (string code in new[] { CurrentLanguage, DefaultLanguage }) {
                Language lang;
                string text;
                if (code != null && languages.TryGetValue(code, out lang) && lang.Texts.TryGetValue(key, out text)) {
                    return text;
                }
            }
            return null;
        }

        internal class Language {

            public Language(string code, string nativeName) {
                Code = code;
                NativeName = nativeName;
            }

            public string Code { get; }

            public string NativeName { get; }

            internal readonly Dictionary<string, string> Texts = new Dictionary<string, string>();
        }
    }
}
