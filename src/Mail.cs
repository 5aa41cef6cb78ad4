/*
 * Represents one mail item serialized by Json.NET under one-letter property names, with id and
 * mailLocation kept out of the JSON. The stored Unix timestamp is exposed as a DateTime through
 * Date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json;

[Serializable]
public class Mail {
  [JsonIgnore]
  public string id;

  [JsonIgnore]
  public MailLocation mailLocation;

  [JsonProperty(PropertyName = SenderIDPropertyName)]
  [DefaultValue("")]
  public string senderID;

  /// <summary>
  /// The property names are constants because attribute arguments must be compile-time constants.
  /// Each one also makes its JSON key, here a, available as a public name.
  /// </summary>
  public const string SenderIDPropertyName = "a";

  [JsonProperty(PropertyName = FacebookIDPropertyName)]
  [DefaultValue("")]
  public string facebookID;

  public const string FacebookIDPropertyName = "b";

  [JsonProperty(PropertyName = SenderPropertyName)]
  [DefaultValue("")]
  public string sender;

  public const string SenderPropertyName = "c";

  [JsonProperty(PropertyName = ItemsPropertyName)]
  public List<string> items;

  public const string ItemsPropertyName = "d";

  [JsonProperty(PropertyName = TypePropertyName)]
  public MailType type;

  public const string TypePropertyName = "e";

  [JsonProperty(PropertyName = TitlePropertyName)]
  [DefaultValue("")]
  public string title;

  public const string TitlePropertyName = "f";

  [JsonProperty(PropertyName = MessagePropertyName)]
  [DefaultValue("")]
  public string message;

  public const string MessagePropertyName = "g";

  [JsonProperty(PropertyName = DatePropertyName)]
  public long date;

  public const string DatePropertyName = "h";

  [JsonProperty(PropertyName = ReadStatusPropertyName)]
  public bool readStatus;

  public const string ReadStatusPropertyName = "i";

  [JsonIgnore]
  public DateTime Date {
    get {
      // If converting the stored value throws, date is reset to the Unix form of TimeStampMinValue
      // and that minimum is returned, so reading Date can change the serialized field.
      try {
        return Utilities.UnixTimeStampToDateTime(date);
      } catch {
        date = Utilities.ToUnixTimeStamp(Utilities.TimeStampMinValue);
        return Utilities.TimeStampMinValue;
      }
    }
    set {
      date = Utilities.ToUnixTimeStamp(value);
    }
  }
}
