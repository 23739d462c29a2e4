/*
 * Holds inbox messages in a dictionary keyed by a string id.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class InBoxModel
    {
        public Dictionary< string, Message > messages = new Dictionary< string, Message >();
    }
}
