/*
 * Pairs a message type with its text; only the constructor assigns them, since both setters are
 * private.
 */
using System;

namespace IxreDor.Models
{
    public class GameMessage
    {
        public GameMessage( GameMessageType a_type, string a_strText )
        {
            this.Type = a_type;
            this.Text = a_strText;
        }
        public GameMessageType Type
        {
            get;
            private set;
        }
        public string Text
        {
            get;
            private set;
        }
    }
}
