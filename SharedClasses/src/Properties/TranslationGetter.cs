using System;
using SharedClasses.DependencyResolver;
using SharedClasses;
using System.Collections.Generic;

namespace SharedClasses.Properties
{
    public static class TranslationGetter
    {
        public static string Get(string value, string languagestring=null)
        {

            try
            {
                if (String.IsNullOrEmpty (languagestring)) {
                    languagestring = Resolver.Resolve<IDeviceProperties>().Language;
                }

                Dictionary<String,String> peaks;

                //If the dictionary with exactly this language exists
                if (Translate.Strings.TryGetValue(languagestring, out peaks))
                {

                    string back;

                    //If the given key exists in that dictionary, return it
                    if (peaks.TryGetValue(value, out back))
                    {
                        return back;
                    }

                }

                //If we are here, then we did not find the given string.

                // so now let's try to get a translation in the default language, which is english
                String englishTranslation;

                //If the english dictionary key exists
                if (Translate.Strings.TryGetValue("en", out peaks))
                {

                    //If the given key exists in that dictionary, return it
                    if (peaks.TryGetValue(value, out englishTranslation))
                    {
                        return englishTranslation;
                    }

                }

                //If we are here, then we try to find the given key in the english dictionary,
                //which failed.
                //Therefore we return the given input

                return value;

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return value;
            }
            
        }
    }
}
