/// <summary>
/// Picks the localized string for a count by finding the count's plural category in the current
/// language. Pluralize reads the current LanguageCode and gets a rule from GetPluralizationFunc
/// that maps an integer count to a PluralizationType. GetPostfix turns that category into a key
/// suffix, and Language.Get looks up the caller's prefix plus that suffix. No state is kept between
/// calls. A language code not listed in any case group throws ArgumentException before any lookup
/// happens.
/// </summary>
public static class LanguagePluralizer
{
    /// <summary>
    /// These are the categories a rule can return. Each has its own suffix in GetPostfix, so a new
    /// member needs a matching case there or GetPostfix throws.
    /// </summary>
    public enum PluralizationType
    {
        Zero,
        One,
        Two,
        Few,
        Many,
        Other
    }

    /// <summary>
    /// Suffixes are appended to the caller's key prefix, so the tables need one entry for each
    /// category a language's rule can produce. For example, prefix "COINS" under English needs
    /// "COINS_ONE" and "COINS_OTHER".
    /// </summary>
    private const string POSTFIX_ZERO = "_ZERO";
    private const string POSTFIX_ONE = "_ONE";
    private const string POSTFIX_TWO = "_TWO";
    private const string POSTFIX_FEW = "_FEW";
    private const string POSTFIX_MANY = "_MANY";
    private const string POSTFIX_OTHER = "_OTHER";
        
    private static string GetPostfix(PluralizationType pluralizationType)
    {
        switch (pluralizationType)
        {
        case PluralizationType.Zero: return POSTFIX_ZERO;
        case PluralizationType.One: return POSTFIX_ONE;
        case PluralizationType.Two: return POSTFIX_TWO;
        case PluralizationType.Few: return POSTFIX_FEW;
        case PluralizationType.Many: return POSTFIX_MANY;
        case PluralizationType.Other: return POSTFIX_OTHER;
        default:
            // Reached only by a value cast from an integer outside the declared members.
            throw new System.ArgumentException("Bad type " + pluralizationType);
        }
    }

    // Language overview:
    // https://developer.mozilla.org/en-US/docs/Mozilla/Localization/Localization_and_Plurals

    private static System.Func<int, PluralizationType> GetPluralizationFunc(LanguageCode code)
    {
        // Each group of case labels shares one rule. The returned lambda captures nothing, so its
        // result depends only on the count n.
        switch (code)
        {
        case LanguageCode.AF:
        case LanguageCode.BG:
        case LanguageCode.BN:
        case LanguageCode.CA:
        case LanguageCode.DA:
        case LanguageCode.DE:
        case LanguageCode.EL:
        case LanguageCode.EN:
        case LanguageCode.EO:
        case LanguageCode.ES:
        case LanguageCode.ET:
        case LanguageCode.EU:
        case LanguageCode.FO:
        case LanguageCode.FY:
        case LanguageCode.GL:
        case LanguageCode.GU:
        case LanguageCode.HA:
        case LanguageCode.HE:
        case LanguageCode.IS:
        case LanguageCode.IT:
        case LanguageCode.IW:
        case LanguageCode.KU:
        case LanguageCode.ML:
        case LanguageCode.MN:
        case LanguageCode.MR:
        case LanguageCode.NA:
        case LanguageCode.NE:
        case LanguageCode.NL:
        case LanguageCode.NO:
        case LanguageCode.OM:
        case LanguageCode.OR:
        case LanguageCode.PA:
        case LanguageCode.PS:
        case LanguageCode.SO:
        case LanguageCode.SQ:
        case LanguageCode.SV:
        case LanguageCode.SW:
        case LanguageCode.TA:
        case LanguageCode.TE:
        case LanguageCode.TK:
        case LanguageCode.UR:
        case LanguageCode.ZU:
            // Only exactly 1 is One; 0, 2 and 21 all give Other.
            return (n) =>
            {
                return n == 1 ? PluralizationType.One : PluralizationType.Other;
            };
        case LanguageCode.AM:
        case LanguageCode.BH:
        case LanguageCode.FI:
        case LanguageCode.HI:
        case LanguageCode.LN:
        case LanguageCode.MG:
        case LanguageCode.PT:
        case LanguageCode.TI:
        case LanguageCode.TL:
            return (n) =>
            {
                // Both 0 and 1 give One; 2 and above give Other.
                return n == 1 || n == 0 ? PluralizationType.One : PluralizationType.Other;
            };

        case LanguageCode.AZ:
        case LanguageCode.BO:
        case LanguageCode.DZ:
        case LanguageCode.FA:
        case LanguageCode.HU:
        case LanguageCode.ID:
        case LanguageCode.JA:
        case LanguageCode.KA:
        case LanguageCode.KM:
        case LanguageCode.KN:
        case LanguageCode.KO:
        case LanguageCode.MS:
        case LanguageCode.MY:
        case LanguageCode.TH:
        case LanguageCode.TO:
        case LanguageCode.TR:
        case LanguageCode.VI:
        case LanguageCode.YO:
        case LanguageCode.ZH: // Same rule as "vi".
            return (n) =>
            {
                // These languages have a single form, so only the _OTHER key is ever read for
                // them.
                return PluralizationType.Other;
            };

        case LanguageCode.BE:
        case LanguageCode.HR:
        case LanguageCode.RU:
        case LanguageCode.SH:
        case LanguageCode.SR:
        case LanguageCode.UK:
            return (n) =>
            {
                // The last digit and last two digits drive the rule. For example, 21 gives mod10 1
                // and mod100 21, so it is One; 11 has mod100 11, so it skips One and lands in
                // Many.
                int mod10 = n % 10;
                int mod100 = n % 100;

                if (mod10 == 1 && mod100 != 11)
                {
                    return PluralizationType.One;
                }

                // 22 gives Few, but 12 has mod100 12, so it falls through to Many.
                if (mod10 == 2 || mod10 == 3 || mod10 == 4)
                {
                    if (mod100 != 12 && mod100 != 13 && mod100 != 14)
                    {
                        return PluralizationType.Few;
                    }
                }

                // The teens 11–14 are listed because their last digits 1–4 match the One or Few
                // tests above. 25 and 100 reach Many through mod10 5 and 0.
                if (mod10 == 0 || mod10 == 5 || mod10 == 6 || mod10 == 7 || mod10 == 8 || mod10 == 9 ||
                    mod100 == 11 || mod100 == 12 || mod100 == 13 || mod100 == 14)
                {
                    return PluralizationType.Many;
                }

                // Every non-negative count is caught above, so only some negative counts reach
                // this line. C# remainders keep the sign, so -1 gives mod10 -1 and ends here.
                return PluralizationType.Other;
            };

        case LanguageCode.MO:
        case LanguageCode.RO:
            return (n) =>
            {
                // Here 0 maps to Few, not Other.
                switch (n)
                {
                case 1:
                    return PluralizationType.One;
                case 0:
                    return PluralizationType.Few;
                default:
                    return PluralizationType.Other;
                }
            };

        case LanguageCode.AR:
            return (n) =>
            {
                if (n == 0)
                {
                    return PluralizationType.Zero;
                }

                if (n == 1)
                {
                    return PluralizationType.One;
                }

                if (n == 2)
                {
                    return PluralizationType.Two;
                }

                // Counts 0, 1 and 2 are matched exactly above; beyond them the last two digits
                // decide. 103 gives mod100 3, so Few; 111 gives Many; 100 or 102 give mod100 0 or
                // 2, so Other.
                int mod100 = n % 100;

                if (mod100 >= 3 && mod100 <= 10)
                {
                    return PluralizationType.Few;
                }

                if (mod100 >= 11 && mod100 <= 99)
                {
                    return PluralizationType.Many;
                }

                return PluralizationType.Other;
            };

        case LanguageCode.CS:
            return (n) =>
            {
                // Matching is exact, so only 2, 3 and 4 are Few and 22 gives Other. The Polish
                // rule below tests digits instead.
                switch (n)
                {
                case 1:
                    return PluralizationType.One;
                case 2:
                case 3:
                case 4:
                    return PluralizationType.Few;
                default:
                    return PluralizationType.Other;
                }
            };

        case LanguageCode.CY:
            return (n) =>
            {
                // Matching is exact: 8 and 11 are Many, while 0 and 3 fall to Other.
                switch (n)
                {
                case 1:
                    return PluralizationType.One;
                case 2:
                    return PluralizationType.Two;
                case 8:
                case 11:
                    return PluralizationType.Many;
                default:
                    return PluralizationType.Other;
                }
            };

        case LanguageCode.FR:
            return (n) =>
            {
                // Here 0 shares the singular form with 1.
                switch (n)
                {
                case 0:
                case 1:
                    return PluralizationType.One;
                default:
                    return PluralizationType.Other;
                }
            };

        case LanguageCode.GA:
            return (n) =>
            {
                switch (n)
                {
                case 1:
                    return PluralizationType.One;
                case 2:
                    return PluralizationType.Two;
                default:
                    return PluralizationType.Other;
                }
            };

        case LanguageCode.LT:
            return (n) =>
            {
                int mod10 = n % 10;
                int mod100 = n % 100;

                // A final 1 gives One unless the last two digits are a teen: 21 is One, 11 is
                // Other.
                if (mod10 == 1)
                {
                    if (mod100 < 11 || mod100 > 19)
                    {
                        return PluralizationType.One;
                    }
                }

                // Final digits 2–9 outside the teens give Few. 15, 10 and 20 fall to Other.
                if (mod10 >= 2 && mod10 <= 9)
                {
                    if (mod100 < 11 || mod100 > 19)
                    {
                        return PluralizationType.Few;
                    }
                }

                return PluralizationType.Other;
            };

        case LanguageCode.LV:
            return (n) =>
            {
                // 0 is checked first because its mod10 of 0 would otherwise end in Other.
                if (n == 0)
                {
                    return PluralizationType.Zero;
                }

                int mod10 = n % 10;
                int mod100 = n % 100;
                // 31 gives One; 11 is excluded by mod100 and gives Other.
                if (mod10 == 1 && mod100 != 11)
                {
                    return PluralizationType.One;
                }

                return PluralizationType.Other;
            };
        
        case LanguageCode.MK:
            return (n) => 
            {
                int mod10 = n % 10;
                // Any count ending in 1 is One, teens included, so 11 and 21 both give One.
                if (mod10 == 1)
                {
                    return PluralizationType.One;
                }

                return PluralizationType.Other;
            };

        case LanguageCode.MT:
            return (n) =>
            {
                // Matching is exact, so 101 is not One. Its mod100 is 1, which misses every range
                // below, so it gives Other.
                if (n == 1)
                {
                    return PluralizationType.One;
                }

                int mod100 = n % 100;

                // 0 joins Few together with endings 2–10: 102 gives Few, 115 gives Many, 20 gives
                // Other.
                if (n == 0 || (mod100 >= 2 && mod100 <= 10))
                {
                    return PluralizationType.Few;
                }

                if (mod100 >= 11 && mod100 <= 19)
                {
                    return PluralizationType.Many;
                }

                return PluralizationType.Other;
            };

        case LanguageCode.PL:
            return (n) =>
            {
                // Only exactly 1 is One. 21 goes through the digit test below and ends as Other.
                if (n == 1)
                {
                    return PluralizationType.One;
                }

                int mod10 = n % 10;
                int mod100 = n % 100;
                // 22 gives Few. 12 fails the teen exclusion and 5 fails the digit range, so both
                // give Other.
                if (mod10 >= 2 && mod10 <= 4)
                {
                    if (mod100 < 12 || mod100 > 14)
                    {
                        return PluralizationType.Few;
                    }
                }

                return PluralizationType.Other;
            };

       case LanguageCode.SK:
           return (n) =>
           {
               // Same exact-match rule as CS: 1 is One, only 2, 3 and 4 are Few, and everything
               // else is Other.
               switch (n)
               {
               case 1:
                   return PluralizationType.One;
               case 2:
               case 3:
               case 4:
                   return PluralizationType.Few;
               default:
                   return PluralizationType.Other;               
               }
           };

       case LanguageCode.SM:
           return (n) =>
           {
               // Only exactly 1 and 2 get their own forms; 0 and 21 give Other.
               switch (n)
               {
               case 1:
                   return PluralizationType.One;
               case 2:
                   return PluralizationType.Two;
               default:
                   return PluralizationType.Other;
               }
           };

       case LanguageCode.SL:
           return (n) =>
           {
               // Only the last two digits count: 101 gives One, 102 gives Two, 204 gives Few, and
               // 5 and 111 give Other.
               int mod100 = n % 100;
               switch (mod100)
               {
               case 1:
                   return PluralizationType.One;
               case 2:
                   return PluralizationType.Two;
               case 3:
               case 4:
                   return PluralizationType.Few;
               default:
                   return PluralizationType.Other;               
               }
           };

        default:
            // Pluralize does not catch this exception, so a current language with no rule fails
            // every call.
            throw new System.ArgumentException("Unexpected langauge code " + code);
        }
    }

    public static string Pluralize(int n, string localizationKeyPrefix)
    {
        // The rule is chosen again on each call from the current language, so a language switch
        // applies from the next call.
        var func = GetPluralizationFunc(Language.CurrentLanguage());
        var type = func(n);
        var postfix = GetPostfix(type);

        // The key is the prefix plus the suffix. What happens for a key missing from the tables is
        // decided inside Language.Get.
        return Language.Get(localizationKeyPrefix + postfix);
    }
}
