/*
 * Serializes exceptions into an XML "error" element and turns such elements back into a thrown
 * Exception. CreateElement records the exception type, the message and the stack trace in CDATA.
 * It then recurses into the inner exception, so nested exceptions become nested inner-exception
 * elements. CreateInstance wraps the element in a document with an XML 1.0 UTF-8 declaration.
 * ThrowIfException is the reading side and throws only for an element named error that has both a
 * type attribute and a message child. A separate pair builds a plain message element from a
 * string.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using SupplamentalCL.Silverlight;
using SupplamentalCL.Silverlight.Extensions;

namespace SupplamentalCL.Silverlight
{
    public static class XmlMaker
    {
        /// <summary>
        /// A new declaration object is built on each access.
        /// </summary>
        private static XDeclaration Declaration { get { return new XDeclaration("1.0", "utf-8", "yes"); } }

        public static XDocument CreateInstance(this Exception a_exception)
        {
            return new XDocument(Declaration, CreateElement(a_exception));
        }

        public static XElement CreateElement(this Exception a_exception)
        {
            // A null exception yields a bare error element with no type attribute, so
            // ThrowIfException will not throw for it.
            if(a_exception == null) return new XElement("error");

            var xElement = new XElement("error", 
                        new XAttribute("type", NullToString(a_exception.GetType().ToString())), 
                        new XElement("message", NullToString(a_exception.Message)),
                        new XElement("stack-trace", new XCData(NullToString(a_exception.StackTrace)))
                    );

            // The end of the chain is marked with the text {null}, the same placeholder that
            // NullToString uses.
            if(a_exception.InnerException != null) xElement.Add(new XElement("inner-exception", a_exception.InnerException.CreateElement()));
            else xElement.Add(new XElement("inner-exception", "{null}"));

            return xElement;
        }

        public static string CreateElementText(this Exception a_exception)
        {
            return a_exception.CreateElement().ToString();
        }

        public static string CreateInstanceText(this Exception a_exception)
        {
            return a_exception.CreateInstance().ToString();
        }

        public static void ThrowIfException(this XDocument a_xException, string a_strContext)
        {
            a_xException.Root.ThrowIfException(a_strContext);
        }
        
        public static void ThrowIfException(this XElement a_xException, string a_strContext)
        {
            if(a_xException.Name != "error") return;
            if(a_xException.Attribute("type") == null) return;
            if(a_xException.Element("message") == null) return;

            // Only the message text survives, prefixed by the context, e.g. context "Load" and
            // message "boom" give "Load: boom"; type and stack trace are dropped.
            throw new Exception(a_strContext + ": " + (string)a_xException.Element("message"));
        }

        /// <summary>
        /// Creates a simple message element, used primarily for information messages from the server
        /// </summary>
        public static XElement CreateElement(string a_strMessage)
        {
            // A null or empty message produces an error element rather than a message element.
            if (String.IsNullOrEmpty(a_strMessage)) return new XElement("error");

            var xElement = 
                    new XElement("message", new XCData(a_strMessage));

            return xElement;
        }

        /// <summary>
        /// Creates a simple message element, used primarily for information messages from the server
        /// </summary>
        public static XDocument CreateInstance(string a_strMessage)
        {
            return new XDocument(Declaration, CreateElement(a_strMessage));
        }

        private static string NullToString(string a_strValue)
        {
            if (a_strValue != null) return a_strValue;
            return "{null}";
        }
    }
}
