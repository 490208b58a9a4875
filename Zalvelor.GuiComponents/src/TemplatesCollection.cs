/*
 * Holds the template child elements of the settings section as a basic map keyed by each
 * Template's Name. The configuration system builds entries through CreateNewElement while reading
 * elements named template, and the public members wrap the protected Base operations for code that
 * edits the collection in memory.
 */
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents {
    [ConfigurationCollection(typeof(Template), AddItemName = "template", CollectionType = ConfigurationElementCollectionType.BasicMap)]
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public class TemplatesCollection : ConfigurationElementCollection {
        /// <summary>
        /// The collection declares no attributes of its own, and one static, empty property set is
        /// shared by every instance.
        /// </summary>
        static readonly ConfigurationPropertyCollection conifgurationProperties = new ConfigurationPropertyCollection();

        public new Template this[int index] {
            get {
                return (Template)BaseGet(index);
            }
            set {
                // Setting an index replaces the entry: the existing element there is removed
                // first, then the new one is inserted at the same position.
                if (BaseGet(index) != null) {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        public new Template this[string name] {
            get {
                return (Template)BaseGet(name);
            }
        }

        protected override ConfigurationPropertyCollection Properties {
            get {
                return conifgurationProperties;
            }
        }

        public override ConfigurationElementCollectionType CollectionType {
            get {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override string ElementName {
            get {
                return "template";
            }
        }

        public void Add(Template template) {
            BaseAdd(template);
        }

        public new void Remove(string name) {
            BaseRemove(name);
        }

        /// <summary>
        /// Removal goes by the element's Name key, so whichever element holds that Name is removed,
        /// not necessarily this instance.
        /// </summary>
        public void Remove(Template template) {
            BaseRemove(GetElementKey(template));
        }

        public new void Clear() {
            BaseClear();
        }

        public void RemoveAt(int index) {
            BaseRemoveAt(index);
        }

        public string GetKey(int index) {
            return (string)BaseGetKey(index);
        }

        protected override ConfigurationElement CreateNewElement() {
            return new Template();
        }

        protected override object GetElementKey(ConfigurationElement element) {
            return ((Template)element).Name;
        }
    }
}
