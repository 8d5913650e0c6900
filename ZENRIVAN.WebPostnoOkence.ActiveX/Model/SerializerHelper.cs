namespace ZENRIVAN.WebPostnoOkence.ActiveX.Model
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;

    public static class SerializerHelper
    {
        /// <summary>
        /// Base64 v UTF-8 besedilo, to pa z XmlSerializer v objekt tipa T
        /// </summary>
        public static T DeserializeBase64<T>(string aBase64)
        {
            string xml = Encoding.UTF8.GetString(Convert.FromBase64String(aBase64));
            XmlSerializer oXmlSerializer = new XmlSerializer(typeof(T));
            using (StringReader oStringReader = new StringReader(xml))
            {
                return (T)oXmlSerializer.Deserialize(oStringReader);
            }
        }
    }
}
