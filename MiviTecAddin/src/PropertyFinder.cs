using System;
using MAPI33;
using MAPI33.MapiTypes;

namespace MiviTecAddin
{
    /// <summary>
    /// Reads string properties of a mail's MAPI message (MailItem.MAPIOBJECT) through MAPI33.
    /// </summary>
    public static class PropertyFinder
    {
        public static string GetMessageSenderName(object mapiObject)
        {
            return GetStringProp(mapiObject, Tags.PR_SENDER_NAME_A);
        }

        public static string GetMessageSubject(object mapiObject)
        {
            return GetStringProp(mapiObject, Tags.PR_SUBJECT_A);
        }

        /// <summary>
        /// A property the message does not hold gives an empty string.
        /// </summary>
        private static string GetStringProp(object mapiObject, Tags tag)
        {
            Value[] props;
            ((IMessage)mapiObject).GetProps(new Tags[] { tag }, 0, out props);
            if (props != null && props.Length > 0 && props[0] is MapiString)
                return ((MapiString)props[0]).Value;
            return string.Empty;
        }
    }
}
