/*
 * Plain holder for a locale's country and language codes and display names, with a ToString that
 * prints all four for logging.
 */
using UnityEngine;

namespace Welrinor {
public class WelrinorLocale {
   
    public WelrinorLocale () {
     
    }
    
    public string CountryCode { get; set; }
    public string CountryName { get; set; }
    
    public string LanguageCode { get; set; }
    public string LangageName { get; set; }
    
    public override string ToString() {
        return string.Format("[WelrinorLocale: CountryCode={0}, CountryName={1}, LanguageCode={2}, LangageName={3}]", CountryCode, CountryName, LanguageCode, LangageName);
    }           
}

}
