/*
 * Converts SitePort to and from a JSON string. A JSON null reads as SitePort.Empty(), and a null
 * value writes as an empty string. Read failures inside SitePort are logged rather than thrown
 * from here.
 */
using Newtonsoft.Json;
using NLog;
using System;

namespace Brivevex.Core.Kkt.JsonConverters
{
	public class SitePortConverter : JsonConverter<SitePort>
	{
		/// <summary>
		/// Used only to label log messages, so one converter instance is tied to one property.
		/// </summary>
		public string SerializingPropertyName { get; set; }
		readonly ILogger m_Logger = LogManager.GetCurrentClassLogger();

		public SitePortConverter(string propertyName)
		{
			SerializingPropertyName = propertyName;
		}

		public override SitePort ReadJson(JsonReader reader, Type objectType, SitePort existingValue, bool hasExistingValue, JsonSerializer serializer)
		{
			if(reader.TokenType == JsonToken.Null)
			{
				return SitePort.Empty();
			}
			else
			{
				var readedString = serializer.Deserialize<string>(reader);

				// The callback receives whatever exception SitePort reports and logs it with the
				// raw string, so a bad value can be traced to its property.
				return new SitePort(readedString, (ex)=>
				{
					m_Logger.Error(ex, "SitePortConverter read exception. Property '" + SerializingPropertyName + "' RawValue '" + readedString + "' Type '" + objectType?.FullName + "'");
				});
			}
		}

		public override void WriteJson(JsonWriter writer, SitePort value, JsonSerializer serializer)
		{
			// The result is never null; a missing value is written as "", not as JSON null.
			var sitePortString = value?.Get_URL() ?? string.Empty;

			writer.WriteValue(sitePortString);
		}
	}
}
