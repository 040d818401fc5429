/*
 * Builds a material from an XML node. The text of the node's first child becomes the name. Each
 * later child becomes a localization entry made from its first attribute's value and its text.
 */
using System.Collections.Generic;
using System.Xml;

namespace CalteNix
{
    internal class FX64Material
    {
        private string _name = "";
        private List<FX64MaterialLocalizationTable> _languages = new List<FX64MaterialLocalizationTable>();

        public FX64Material(XmlNode MaterialsNodes)
        {
            
            foreach (XmlNode argNode in MaterialsNodes.ChildNodes)
            {
                if(argNode == MaterialsNodes.FirstChild)
                {
                    _name = argNode.InnerText;
                }
                else
                {
                    // Every child after the first needs at least one attribute, because the
                    // attribute at index 0 is read without a check.
                    _languages.Add(new FX64MaterialLocalizationTable(argNode.Attributes[0].Value, argNode.InnerText));
                }
                
            }
        }

        
        public string Name { get => _name; set => _name = value; }
        internal List<FX64MaterialLocalizationTable> Languages { get => _languages; set => _languages = value; }
    }
}
