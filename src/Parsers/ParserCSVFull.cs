/*
 * Reads a device test export made of blank-line-separated blocks, turns each block into an Asset
 * with its trace fields, applied parts and typed test results, then hands every parsed asset to an
 * IParserOutput to lay out a report. Parse splits the file into blocks, ParseAsset walks a block's
 * lines in a fixed order, and createTestResult builds one result per test line. Field labels and
 * test names are matched against localized Android string resources, so the static context must be
 * set before a parser is constructed. Any error inside a block discards only that block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using _288Download.Models;
using _288Download.Helpers;
using Android.Content;

namespace _288Download.Parsers
{
    public class ParserCSVFull : IParser
    {
        /// <summary>
        /// Must be assigned before the constructor runs, because the constructor and every label
        /// comparison during parsing read resources through it.
        /// </summary>
        public static Android.Content.Context context;
        /// <summary>
        /// Holds the localized labels of the asset trace lines. The membership test is exact and
        /// case-sensitive on the trimmed key, and a failed test is what ends the trace section in
        /// ParseAsset.
        /// </summary>
        private HashSet<string> assetTraceVariables;
        /// <summary>
        /// Maps each localized test name to its test type. Its key set also decides which CSV lines
        /// ParseAsset treats as test results.
        /// </summary>
        Dictionary<string, eTestType> testDescMap;

        /// <summary>
        /// Columns are read by position: 0 test name, 1 mains, 2 single fault condition, 3 measured
        /// value, 4 pass or fail text, 5 threshold, 6 units. Custom and polarity tests differ, as
        /// noted in their cases. Too few columns or an unhandled type throws, and the caller then
        /// drops the whole asset.
        /// </summary>
        private ITestResult createTestResult(ref string[] fields)
        {
            ITestResult testResult = null;

            try
            {
                // The name is trimmed before lookup. An unknown name throws KeyNotFoundException,
                // which the catch below turns into the same exception as an unhandled type.
                var dicttype = testDescMap[fields[0].Trim()];

                switch (dicttype)
                {
                    case eTestType.SSSTST_VISUAL:
                        // A visual test needs only six columns because units are never read. Only
                        // the result, SFC and mains are kept.
                        if (fields.Length >= 6)
                        {
                            testResult = new TestResultVisual(fields[0]);
                            // The result is a pass only when column 4 equals the localized pass
                            // text exactly. Any other text, including different case or added
                            // spaces, counts as a fail.
                            testResult.OverallResult = fields[4] == context.Resources.GetString(Resource.String.downloader_testresult_pass) ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;
                            testResult.SFC = fields[2];
                            testResult.Mains = fields[1];
                        }
                        else
                        {
                            throw new Exception("Not enough fields in Earth Bond test");
                        }

                        break;
                    case eTestType.SSSTST_BOND100:
                    case eTestType.SSSTST_BOND200P:
                    case eTestType.SSSTST_BOND200M:
                    case eTestType.SSSTST_ECON10A:
                    case eTestType.SSSTST_ECON25A:
                        if (fields.Length >= 7)
                        {
                            // Bond and earth continuity tests share one layout and differ only in
                            // the type passed to the result.
                            testResult = new TestResultEarthBond(dicttype, fields[0]);                            
                            testResult.OverallResult = fields[4] == context.Resources.GetString(Resource.String.downloader_testresult_pass) ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;
                            testResult.MeasuredValue = fields[3];
                            testResult.Units = fields[6];
                            testResult.Threshhold = fields[5];
                            testResult.SFC = fields[2];
                            testResult.Mains = fields[1];
                        }
                        else
                        {
                            throw new Exception("Not enough fields in Earth Bond test");
                        }

                        break;
                    case eTestType.SSSTST_INSEUT250:
                    case eTestType.SSSTST_INSEUT500:
                    case eTestType.SSSTST_INSAP250:
                    case eTestType.SSSTST_INSAP500:
                    case eTestType.SSSTST_INSEUT_AP250:
                    case eTestType.SSSTST_INSEUT_AP500:
                    case eTestType.SSSTST_INSEUT50:
                    case eTestType.SSSTST_INSEUT100:
                    case eTestType.SSSTST_INSAP50:
                    case eTestType.SSSTST_INSAP100:
                    case eTestType.SSSTST_INSEUT_AP50:
                    case eTestType.SSSTST_INSEUT_AP100:
                        if (fields.Length >= 7)
                        {
                            testResult = new TestResultInsulation(dicttype, fields[0]);
                            testResult.OverallResult = fields[4] == context.Resources.GetString(Resource.String.downloader_testresult_pass) ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;
                            testResult.MeasuredValue = fields[3];
                            testResult.Units = fields[6];
                            testResult.Threshhold = fields[5];
                            testResult.SFC = fields[2];
                            testResult.Mains = fields[1];
                        }
                        else
                        {
                            throw new Exception("Not enough fields in Insulation test");
                        }

                        break;
                    
                    case eTestType.SSSTST_EARTHLK:
                    case eTestType.SSSTST_EARTHLK_NFPA:
                    case eTestType.SSSTST_EARTHLK_AS3551:
                    case eTestType.SSSTST_EARTHLK_AS3200:
                    case eTestType.SSSTST_ENCLK_NORMAL:
                    case eTestType.SSSTST_ENCLK_REVERSE:
                    case eTestType.SSSTST_ENCLK_NFPA:
                    case eTestType.SSSTST_ENCLK_AS3200:
                    case eTestType.SSSTST_ELK:
                    case eTestType.SSSTST_ALT_ELK:
                    case eTestType.SSSTST_AP_LK:
                    case eTestType.SSSTST_ALT_AP_LK:
                    case eTestType.SSSTST_PAT_LK:
                    case eTestType.SSSTST_PAT_LK_AP_GND:
                    case eTestType.SSSTST_DIFF_LK:
                    case eTestType.SSSTST_PAT_LK_AS3551:
                    case eTestType.SSSTST_PAT_LK_AS3200:
                    case eTestType.SSSTST_PATLKF:
                    case eTestType.SSSTST_PATLKF_NFPA:
                    case eTestType.SSSTST_PATLKF_AS3551:
                    case eTestType.SSSTST_PATLKF_AS3200:
                    case eTestType.SSSTST_PATAUX:
                    case eTestType.SSSTST_PATAUXAPAP:
                    case eTestType.SSSTST_PATAUXAPALL:
                    case eTestType.SSSTST_PATAUX_AS3200:
                        if (fields.Length >= 7)
                        {
                            testResult = new TestResultLeakage(dicttype, fields[0]);
                            testResult.OverallResult = fields[4] == context.Resources.GetString(Resource.String.downloader_testresult_pass) ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;
                            testResult.MeasuredValue = fields[3];
                            testResult.Units = fields[6];
                            testResult.Threshhold = fields[5];
                            ((TestResultLeakage)testResult).SingleFaultCondition = fields[2];
                            testResult.SFC = fields[2];
                            testResult.Mains = fields[1];
                        }
                        else
                        {
                            throw new Exception("Not enough fields in Leakage test");
                        }

                        break;
                    case eTestType.SSSTST_LOAD:
                    case eTestType.SSSTST_LINEVOLT:
                    case eTestType.SSSTST_LINECUR:
                    case eTestType.SSSTST_NEUTRAL_VOLT:
                    case eTestType.SSSTST_INPUT_VOLT:
                        if(fields.Length >= 7)
                        {
                            testResult = new TestResultInfo(dicttype, fields[0]);
                            // Info records carry a reading but no verdict, so the status is fixed
                            // to INFO and columns 4 and 5 are not read. The German override below
                            // also skips INFO results.
                            testResult.OverallResult = eTestStatus.STATUS_INFO;
                            testResult.MeasuredValue = fields[3];
                            testResult.Units = fields[6];
                            testResult.SFC = fields[2];
                            testResult.Mains = fields[1];
                        }
                        else
                        {
                            throw new Exception("Not enough fields in info record");
                        }
          
                        break;
                    case eTestType.SSSTST_POLAR:
                        if (fields.Length >= 6)
                        {
                            testResult = new TestResultPolarity(fields[0]);
                        
                            // Polarity judges column 5, the wiring text, against the localized
                            // "correct" string instead of using column 4, and keeps that text as
                            // the polarity.
                            testResult.OverallResult = fields[5] == context.Resources.GetString(Resource.String.downloader_testresult_correct) ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;
                            ((TestResultPolarity)testResult).Polarity = fields[5];
                            testResult.SFC = fields[2];
                            testResult.Mains = fields[1];
                        }
                        else
                        {
                            throw new Exception("Not enough fields in Polarity test");
                        }

                        break;
                    case eTestType.SSSTST_USER:
                        if (fields.Length >= 6)
                        {
                            testResult = new TestResultCustom(fields[0]);                                                        
                            testResult.MeasuredValue = fields[3];
                            // Custom tests read units from column 2, not 6. Column 1 carries mains
                            // and SFC together in one field.
                            testResult.Units = fields[2];
                            testResult.Threshhold = fields[5];
                            testResult.OverallResult = fields[4] == context.Resources.GetString(Resource.String.downloader_testresult_pass) ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;

                            if (fields[1]?.Length > 0)
                            {
                                // Split with no arguments splits on whitespace. For example "230V
                                // NC" gives Mains "230V" and SFC "NC", and any third token is
                                // ignored. A single token goes to Mains with an empty SFC. A null
                                // or empty column leaves both unset.
                                var split = fields[1].Split();
                                if (split.Length > 1)
                                {
                                    testResult.Mains = split[0];
                                    testResult.SFC = split[1];
                                }
                                else
                                {
                                    testResult.SFC = "";
                                    testResult.Mains = fields[1];
                                }
                            }                            
                        }
                        else
                        {
                            throw new Exception("Not enough fields in custom test");
                        }

                        break;
                    default:
                        // Reached when the name is in testDescMap but its type has no case here.
                        throw new NotImplementedException("type not found: " + fields[0]);
                }
            }catch(Exception e)
            {
                // The original message is only printed. Every failure, including too few columns,
                // is rethrown as NotImplementedException naming the test, which makes ParseAsset
                // reject the asset.
                System.Console.WriteLine(e.Message);
                throw new NotImplementedException("type not found: " + fields[0]);
            }

            // When the preferred locale is German, non-info results are judged again against fixed
            // German texts. The verdict from the resource comparison above is overwritten: column
            // 4 must equal "Bestanden", and for polarity column 5 must equal "OK".
            if(LanguageHelper.GetPrefLocale() == "de" && testResult.OverallResult != eTestStatus.STATUS_INFO)
            {
                //try again
                testResult.OverallResult = fields[4] == "Bestanden" ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;
                if(testDescMap[fields[0].Trim()] == eTestType.SSSTST_POLAR)
                {
                    testResult.OverallResult = fields[5] == "OK" ? eTestStatus.STATUS_PASS : eTestStatus.STATUS_FAIL;
                }
            }

            

            return testResult;
        }

        /// <summary>
        /// Splits one CSV line into fields and keeps the quotes around quoted fields. For example
        /// Model,"A,B",7 gives Model, "A,B" with its quotes, and 7. The line x,,y gives x, an empty
        /// string and y.
        /// </summary>
        static public string[] SplitCSV(string input)
        {
            // Each match starts at the beginning of the input or at one comma. It then takes
            // either a whole double-quoted run, which may contain commas but no escaped quotes, or
            // everything up to the next comma.
            Regex csvSplit = new Regex("(?:^|,)(\"(?:[^\"])*\"|[^,]*)", RegexOptions.Compiled);
            List<string> list = new List<string>();
            string curr = null;
            foreach (Match match in csvSplit.Matches(input))
            {
                curr = match.Value;
                // A zero-length match, as for an empty input, becomes one empty field, so the
                // result always has at least one element.
                if (0 == curr.Length)
                {
                    list.Add("");
                }else
                {
                    // Removes the separator comma that the match consumed. A quoted field starts
                    // with a quote, so its own commas are left alone.
                    list.Add(curr.TrimStart(','));
                }
                    
            }

            return list.ToArray();
        }

        /// <summary>
        /// Resolves every label and test name once, in the current resource language. A file
        /// written in another language will not match these keys.
        /// </summary>
        public ParserCSVFull()
        {
            assetTraceVariables = new HashSet<string> { context.Resources.GetString(Resource.String.downloader_sc), context.Resources.GetString(Resource.String.downloader_site), context.Resources.GetString(Resource.String.downloader_location), context.Resources.GetString(Resource.String.downloader_make), context.Resources.GetString(Resource.String.downloader_model), context.Resources.GetString(Resource.String.downloader_description), context.Resources.GetString(Resource.String.downloader_serialno), context.Resources.GetString(Resource.String.downloader_client) };

            // A collection initializer adds entries one by one, so two resources that resolve to
            // the same text throw ArgumentException and construction fails.
            testDescMap = new Dictionary<string, eTestType> { { context.Resources.GetString(Resource.String.downloader_visual), eTestType.SSSTST_VISUAL },
            {context.Resources.GetString(Resource.String.downloader_startBond3A), eTestType.SSSTST_BOND100 },
            {context.Resources.GetString(Resource.String.downloader_startBondp6A), eTestType.SSSTST_BOND200P },
            {context.Resources.GetString(Resource.String.downloader_startBondm6A), eTestType.SSSTST_BOND200M },
            {context.Resources.GetString(Resource.String.downloader_startEartholm10A), eTestType.SSSTST_ECON10A },
            {context.Resources.GetString(Resource.String.downloader_startEartholm25A), eTestType.SSSTST_ECON25A },
            {context.Resources.GetString(Resource.String.downloader_startInsEut50V), eTestType.SSSTST_INSEUT50 },
            {context.Resources.GetString(Resource.String.downloader_startInsEut100V), eTestType.SSSTST_INSEUT100 },
            {context.Resources.GetString(Resource.String.downloader_startInsEut250V), eTestType.SSSTST_INSEUT250 },
            {context.Resources.GetString(Resource.String.downloader_startInsEut500V), eTestType.SSSTST_INSEUT500 },

            {context.Resources.GetString(Resource.String.downloader_startInsAP50V), eTestType.SSSTST_INSAP50 },
            {context.Resources.GetString(Resource.String.downloader_startInsAP100V), eTestType.SSSTST_INSAP100 },
            {context.Resources.GetString(Resource.String.downloader_startInsAP250V), eTestType.SSSTST_INSAP250 },
            {context.Resources.GetString(Resource.String.downloader_startInsAP500V), eTestType.SSSTST_INSAP500 },

            {context.Resources.GetString(Resource.String.downloader_startInsAPEut50V), eTestType.SSSTST_INSEUT_AP50 },
            {context.Resources.GetString(Resource.String.downloader_startInsAPEut100V), eTestType.SSSTST_INSEUT_AP100 },
            {context.Resources.GetString(Resource.String.downloader_startInsAPEut250V), eTestType.SSSTST_INSEUT_AP250 },
            {context.Resources.GetString(Resource.String.downloader_startInsAPEut500V), eTestType.SSSTST_INSEUT_AP500 },

            {context.Resources.GetString(Resource.String.downloader_startEarthCurrent), eTestType.SSSTST_EARTHLK },
            {context.Resources.GetString(Resource.String.downloader_startEarthCurrentNfpa), eTestType.SSSTST_EARTHLK_NFPA },
            {context.Resources.GetString(Resource.String.downloader_startEarthCurrentAs3551), eTestType.SSSTST_EARTHLK_AS3551 },
            {context.Resources.GetString(Resource.String.downloader_startEarthCurrentAs3200), eTestType.SSSTST_EARTHLK_AS3200 },
            {context.Resources.GetString(Resource.String.downloader_startEnclNorm), eTestType.SSSTST_ENCLK_NORMAL },
            {context.Resources.GetString(Resource.String.downloader_startEnclRvs), eTestType.SSSTST_ENCLK_REVERSE },
            {context.Resources.GetString(Resource.String.downloader_startEnclNfpa), eTestType.SSSTST_ENCLK_NFPA },
            {context.Resources.GetString(Resource.String.downloader_startEnclAs3200), eTestType.SSSTST_ENCLK_AS3200 },

            {context.Resources.GetString(Resource.String.downloader_startElkDifBoth_120), eTestType.SSSTST_ELK },
            {context.Resources.GetString(Resource.String.downloader_startElkDifBoth_130), eTestType.SSSTST_ALT_ELK },
            {context.Resources.GetString(Resource.String.downloader_startElkDifAppl_120), eTestType.SSSTST_AP_LK },
            {context.Resources.GetString(Resource.String.downloader_startElkDifAppl_130), eTestType.SSSTST_ALT_AP_LK },
            {context.Resources.GetString(Resource.String.downloader_startElkDifEvery), eTestType.SSSTST_PAT_LK },
            {context.Resources.GetString(Resource.String.downloader_startElkDifONAP), eTestType.SSSTST_PAT_LK_AP_GND },
            {context.Resources.GetString(Resource.String.downloader_startElkDifDiff), eTestType.SSSTST_DIFF_LK },
            {context.Resources.GetString(Resource.String.downloader_startElkAs3200AP),  eTestType.SSSTST_PAT_LK_AS3200 },
            {context.Resources.GetString(Resource.String.downloader_startElkAsAPAS3551), eTestType.SSSTST_PAT_LK_AS3551 },

            {context.Resources.GetString(Resource.String.downloader_startElkPatFault), eTestType.SSSTST_PATLKF },
            {context.Resources.GetString(Resource.String.downloader_startElkPatFaultNfpa), eTestType.SSSTST_PATLKF_NFPA },
            {context.Resources.GetString(Resource.String.downloader_startElkPatFaultAs3551), eTestType.SSSTST_PATLKF_AS3551 },
            {context.Resources.GetString(Resource.String.downloader_startElkPatFaultAs3200), eTestType.SSSTST_PATLKF_AS3200 },

            {context.Resources.GetString(Resource.String.downloader_startElkAux), eTestType.SSSTST_PATAUX },
            {context.Resources.GetString(Resource.String.downloader_startElkAuxMeasAPAP), eTestType.SSSTST_PATAUXAPAP },
            {context.Resources.GetString(Resource.String.downloader_startElkAuxMeasAPAll), eTestType.SSSTST_PATAUXAPALL },
            {context.Resources.GetString(Resource.String.downloader_startElkAs3200), eTestType.SSSTST_PATAUX_AS3200 },

            {context.Resources.GetString(Resource.String.downloader_startLoadCurrent), eTestType.SSSTST_LOAD },
            {context.Resources.GetString(Resource.String.downloader_startPolar), eTestType.SSSTST_POLAR },
            {context.Resources.GetString(Resource.String.downloader_userTitle), eTestType.SSSTST_USER},

            {context.Resources.GetString(Resource.String.downloader_startLineVoltage), eTestType.SSSTST_LINEVOLT},
            {context.Resources.GetString(Resource.String.downloader_startLineCurrent), eTestType.SSSTST_LINECUR},
            {context.Resources.GetString(Resource.String.downloader_startNeutralVoltage), eTestType.SSSTST_NEUTRAL_VOLT},
            {context.Resources.GetString(Resource.String.downloader_startInputVoltage), eTestType.SSSTST_INPUT_VOLT}
        };

        }

        private bool IsTestResult(string type)
        {
            // The trim matches the lookup in createTestResult, so any line accepted here resolves
            // there.
            return testDescMap.ContainsKey(type.Trim());
        }

        //Assumes consistent ordering of data within list of test items
        //maybe needs to be smarter, but requires less processing. String.Equals is faster than regex at least!
        //Also language resource query is apparently quite expensive, perhaps process heavy - caching may be good here
        private bool ParseAsset(List<string> assetdata, Asset asset)
        {
            int i;
            string[] splitdata;
            int j;
            // Expected line order: an optional not-stored marker, then optional date and id, a
            // required instrument line, up to 8 trace lines, up to 10 applied-part lines, optional
            // user and test sequence, test lines, an optional comment and an optional status. Each
            // step reads the next line without a bounds check. Running off the end of the block
            // throws, and the asset is rejected.
            try
            {
                i = 0;
                splitdata = SplitCSV(assetdata[i]);

                // A not-stored marker means the block holds no saved test, so false is returned
                // and Parse skips the block.
                if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_not_stored), StringComparison.OrdinalIgnoreCase))
                {
                    //we have an empty save
                    return false;
                }           

                // Date and id are optional. The index advances only when a label matches, so the
                // next check reads the same line otherwise.
                if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_date), StringComparison.OrdinalIgnoreCase))
                {
                    asset.date = splitdata[1];
                    i++;
                    splitdata = SplitCSV(assetdata[i]);
                }

                if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_id), StringComparison.OrdinalIgnoreCase))
                {
                    asset.id = splitdata[1];
                    i++;
                    splitdata = SplitCSV(assetdata[i]);
                }

                // The instrument line has no label and is taken as model and serial. A line with a
                // single field throws here and rejects the asset.
                asset.instr.model = splitdata[0];
                asset.instr.serialno = splitdata[1];

               
                i++;
                // Reads at most 8 trace lines and stops at the first line whose trimmed key is not
                // in assetTraceVariables. The set test is case-sensitive while the chain below
                // ignores case, so a key must pass both.
                for (j = i; j < i + 8; ++j)
                {
                    splitdata = SplitCSV(assetdata[j]);
                    if(!assetTraceVariables.Contains(splitdata[0].Trim()))
                    {
                        break;
                    }

                    if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_sc), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.serviceCode = splitdata[1];
                    }
                    else if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_site), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.site = splitdata[1];
                    }
                    else if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_location), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.location = splitdata[1];
                    }
                    else if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_make), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.make = splitdata[1];
                    }
                    else if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_model), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.model = splitdata[1];
                    }
                    else if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_description), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.description = splitdata[1];
                    }
                    else if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_serialno), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.serialno = splitdata[1];
                    }
                    else if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_client), StringComparison.OrdinalIgnoreCase))
                    {
                        asset.client = splitdata[1];
                    }
                }

                // After a break, j points at the first line that is not a trace line. After 8
                // matches it points 8 lines past i. Either way parsing continues from there.
                i = j;
                for (j = i; j < i + 10; ++j)
                {
                    splitdata = SplitCSV(assetdata[j]);
                    // An applied part line needs the abbreviation as its first field, compared
                    // without trimming and ignoring case, plus at least 4 fields. At most 10 are
                    // read. Mismatches end the section without error.
                    if (!splitdata[0].Equals(context.Resources.GetString(Resource.String.downloader_ap_abbrev), System.StringComparison.OrdinalIgnoreCase) || splitdata.Length < 4)
                    {
                        break;
                    }
                    APSetup apsetup = new APSetup();
                    apsetup.module = splitdata[1];
                    apsetup.type = splitdata[2];
                    apsetup.connection = splitdata[3];

                    if (asset.appliedparts == null)
                    {
                        // The list is created only when at least one applied part exists, so a
                        // null list means none were found.
                        asset.appliedparts = new List<APSetup>();
                    }
                    asset.appliedparts.Add(apsetup);
                }
                i = j;
                // Reads the line that ended the applied-part section, which may be the user line,
                // the sequence line, the first test or later content.
                splitdata = SplitCSV(assetdata[i]);

                //Operator?
                if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_user), StringComparison.OrdinalIgnoreCase) && splitdata.Length >= 2)
                {
                    asset.user = splitdata[1];
                    i++;
                    splitdata = SplitCSV(assetdata[i]);
                }

                // Both the user and sequence labels need a value column. Without one, the line is
                // left for the checks that follow.
                if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_testsequence), StringComparison.OrdinalIgnoreCase) && splitdata.Length >= 2)
                {
                    asset.testsequence = splitdata[1];
                    i++;
                    splitdata = SplitCSV(assetdata[i]);
                }

                //Tests
                while (IsTestResult(splitdata[0]))
                {
                    // Each test line becomes one result in file order. A throw from
                    // createTestResult reaches the catch below and drops the asset.
                    ITestResult testresult = createTestResult(ref splitdata);
                    
                    if (asset.testresults == null)
                    {
                        asset.testresults = new List<ITestResult>();
                    }
                    asset.testresults.Add(testresult);

                    //get next test
                    i++;
                    // Reads the line after each test. A block must therefore have at least one
                    // line after its last test, or the read goes past the list and the asset is
                    // rejected.
                    splitdata = SplitCSV(assetdata[i]);

                }

                //is there a comment?
                
                if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_comment), StringComparison.OrdinalIgnoreCase) && splitdata.Length >= 4)
                {
                    // A comment line needs at least 4 fields for three comments. A fourth comment
                    // is taken only when a fifth field exists.
                    asset.comment1 = splitdata[1];
                    asset.comment2 = splitdata[2];
                    asset.comment3 = splitdata[3];
                    if (splitdata.Length >= 5)
                    {
                        asset.comment4 = splitdata[4];
                    }

                    i++;
                    splitdata = SplitCSV(assetdata[i]);
                }


                //get result 
                if (splitdata[0].Trim().Equals(context.Resources.GetString(Resource.String.downloader_status), StringComparison.OrdinalIgnoreCase))
                {
                    // Status is the last item read. Any later lines in the block are ignored.
                    asset.status = splitdata[1];
                }
            }
            catch(Exception e)
            {
                // Fields set before the failure stay on the asset, but false makes Parse discard
                // it.
                System.Console.WriteLine(e.Message);
                //skip this asset
                return false;
            }
            return true;
        }

        public override bool Parse(string filename, IParserOutput op)
        {
            bool ret = false;
            // A null output or an empty filename returns false without opening the file.
            if (null != op && string.IsNullOrEmpty(filename) == false)
            {
                // Encoding.Default is the platform's default encoding, so the file's bytes are
                // decoded with it and not detected from content.
                using (StreamReader sr = new StreamReader(filename, System.Text.Encoding.Default))
                {
                    string read_line;
                    Asset asset = null;
                    // Lines of the current block are gathered here until an empty line. At end of
                    // file, one empty string is fed in while lines are pending, which closes the
                    // last block. The next null read then ends the loop.
                    List<string> assetdata = new List<string>();
                    /* at the end of the file, an empty line closes the last block */
                    while ((read_line = sr.ReadLine() ?? (assetdata.Count > 0 ? "" : null)) != null)
                    {
                        // Only zero-length lines separate blocks. A line of spaces is kept as
                        // block content.
                        if (read_line.Length > 0)
                        {
                            assetdata.Add(read_line);
                        }
                        else
                        {
                            //either way clear the list
                            if (assetdata.Count > 0)
                            {
                                asset = new Asset();
                                if (ParseAsset(assetdata, asset))
                                {
                                    // The list of successful assets is created on the first
                                    // success and appended to here. A file with no parsed asset
                                    // leaves it null, and no report is made.
                                    if (null == assetTests)
                                    {
                                        assetTests = new List<Asset>();
                                    }
                                    assetTests.Add(asset);
                                }
                            }
                            assetdata.Clear();
                        }


                    }

                    //create report if we have tests
                    if (null != assetTests)
                    {
                        int count = 0;
                        foreach (Asset item in assetTests)
                        {
                            ++count;
                            op.layoutAsset(item);
                            // A page break is requested between assets but not after the last.
                            // With 3 assets, newPage runs after the first and the second.
                            if (count != assetTests.Count)
                            {
                                // not needed head for hmtl 
                                op.newPage();
                            }
                        }
                        Stream stream = new MemoryStream();
                        // The output writes into a MemoryStream that is then closed. The return
                        // value is true whenever any asset was parsed, whatever Write returns.
                        op.Write(stream);
                        stream.Close();
                        ret = true;
                    }
                }
            }
            return ret;
        }
    }
}
