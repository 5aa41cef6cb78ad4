/*
 * Holds a window whose only button closes it. It also defines an XML type whose Load reads the
 * text asset "XMLs/" + path from Resources and deserializes an <xml> root holding <Product><Name>.
 */
using System.Xml.Serialization;
using UnityEngine;

public class WTEMPLATE : MonoBehaviour {

    public void OnButtonClick(string btnName) {
        SoundManager.PlaySFX("button_click");
        switch (btnName) {
            case "close":
                Core.Instance.windowManager.CloseActiveWindow();
                break;
        }
    }
}


[XmlRoot("xml")]
public class TEMPLATE {

    [XmlElement("Product")]
    public Product product;

    public struct Product {
        [XmlElement("Name")]
        public string name;
    }

    public static TEMPLATE Load(string path) {
        XmlSerializer serializer = new XmlSerializer(typeof(TEMPLATE));
        return serializer.Deserialize(new System.IO.StringReader(Resources.Load<TextAsset>("XMLs/" + path).text)) as TEMPLATE;
    }
}
