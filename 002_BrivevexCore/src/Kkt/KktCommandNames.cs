/*
 * Lists the COMMAND names sent to the register. Two values use a hyphen ("RE-REGISTRATION",
 * "RE-REGISTRATION_105") where their field names use an underscore. The fields are static readonly
 * rather than const, so they cannot appear in switch case labels or attribute arguments.
 * KktNetSearcher writes the READ value as a literal in its probe body.
 */
using System;

namespace Brivevex.Core.Kkt
{
    public static class KktCommandNames
    {
        public static readonly String READ = "READ";
        public static readonly String WRITE = "WRITE";
        public static readonly String REGISTRATION = "REGISTRATION";
        public static readonly String REGISTRATION_105 = "REGISTRATION_105";
        public static readonly String RE_REGISTRATION = "RE-REGISTRATION";
        public static readonly String RE_REGISTRATION_105 = "RE-REGISTRATION_105";
        public static readonly String START_BLINK = "START_BLINK";
        public static readonly String STOP_BLINK = "STOP_BLINK";
        public static readonly String RECEIPT = "RECEIPT";
        public static readonly String OPEN_SHIFT = "OPEN_SHIFT";
        public static readonly String CLOSE_SHIFT = "CLOSE_SHIFT";
        public static readonly String CORRECTION_RECEIPT = "CORRECTION_RECEIPT";
        public static readonly String BSO = "BSO";
        public static readonly String CLOSE_FN = "CLOSE_FN";
        public static readonly String REG_DATA = "REG_DATA";
        public static readonly String FN_STATE = "FN_STATE";
        public static readonly String DOC_DATA = "DOC_DATA";
        public static readonly String RESTART = "RESTART";
        public static readonly String CHECK_MC = "CHECK_MC";
    }
}
