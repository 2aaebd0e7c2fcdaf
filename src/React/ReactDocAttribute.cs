/*
 * Attribute that carries one free-text documentation string, stored unchanged in docText.
 */
using System;

namespace React {

    public class ReactDocAttribute : System.Attribute
    {
        public string docText;

        public ReactDocAttribute(string docText)
        {
            this.docText = docText;
        }
    }
}
