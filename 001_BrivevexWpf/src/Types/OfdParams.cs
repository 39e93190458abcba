/*
 * Holds the connection settings of a fiscal data operator. Get_OISM_URL joins the trimmed site and
 * port, so " site " and " 443 " give "site:443", and it returns empty when the site is blank.
 */
namespace Brivevex.Wpf.Types
{
  public class OfdParams
  {
    public string Name {get;set;}
    public string INN {get;set;}
    public string Server {get;set;}
    public string IP {get;set;}
    public string DNS {get;set;}
    public string Port {get;set;}
    public string OISM_Site {get;set;}
    public string OISM_Port {get;set;}
    public bool IsEncodeData {get;set;}

    public string Get_OISM_URL()
    {
      if(string.IsNullOrWhiteSpace(OISM_Site))
      {
        return string.Empty;
      }
      return OISM_Site.Trim()
        + (string.IsNullOrWhiteSpace(OISM_Port) ? string.Empty : $":{OISM_Port.Trim()}");
    }
  }
}
