/*
 * Serves entries 1102 through 1451 of a shared string table, with one static accessor per entry.
 * Each accessor reads its own slot of CachedStrings and returns that value whenever it is
 * non-null. Only a null slot leads to a call to DecodeString, which gets the entry number plus two
 * integers. Those integers chain: every second argument equals the previous entry's second plus
 * its third, so the 350 entries here cover one unbroken span from 30755 up to 38831. The accessors
 * share no state apart from CachedStrings and DecodeString.
 */
namespace Localization
{
    internal partial class StringTable
    {
        /// <summary>
        /// First accessor in this span, and the model for all the others. The same number, 1102,
        /// appears three times: in the method name, as the CachedStrings index and as
        /// DecodeString's first argument. If any one of the three drifts, the accessor reads one
        /// slot and decodes a different entry.
        /// </summary>
        public static string GetString1102()
        {
            // The ?? operator evaluates its right side only when the left side is null. A slot
            // that already holds any string, even an empty one, is returned as is and DecodeString
            // is not called. The pair 30755 and 62 starts the chain for this file: 30755 + 62 =
            // 30817, which is exactly where entry 1103 begins.
            return CachedStrings[1102] ?? DecodeString(1102, 30755, 62);
        }

        /// <summary>
        /// Follows 1102 directly in the chain: its second argument, 30817, is 1102's 30755 plus 62.
        /// </summary>
        public static string GetString1103()
        {
            // 30817 + 16 = 30833, the start passed by entry 1104. Changing the 16 without shifting
            // every later second argument would break that match for the rest of the file.
            return CachedStrings[1103] ?? DecodeString(1103, 30817, 16);
        }

        /// <summary>
        /// Starts at 30833 and spans 40, ending at 30873, where 1105 begins.
        /// </summary>
        public static string GetString1104()
        {
            return CachedStrings[1104] ?? DecodeString(1104, 30833, 40);
        }

        /// <summary>
        /// A short entry: its third argument is 2, so the span runs from 30873 to 30875, where 1106
        /// begins.
        /// </summary>
        public static string GetString1105()
        {
            // The lookup is by position in CachedStrings, so this line needs that table to hold an
            // index 1105. The last accessor in the file, 1451, needs at least 1452 slots.
            return CachedStrings[1105] ?? DecodeString(1105, 30873, 2);
        }

        public static string GetString1106()
        {
            // 30875 + 23 = 30898, handed on as the second argument of 1107.
            return CachedStrings[1106] ?? DecodeString(1106, 30875, 23);
        }

        /// <summary>
        /// Spans 45 from 30898, so entry 1108 starts at 30943.
        /// </summary>
        public static string GetString1107()
        {
            return CachedStrings[1107] ?? DecodeString(1107, 30898, 45);
        }

        public static string GetString1108()
        {
            return CachedStrings[1108] ?? DecodeString(1108, 30943, 23);
        }

        /// <summary>
        /// Starts at 30966 and spans 64, one of the wider entries in the first part of the file.
        /// The next start is 30966 + 64 = 31030.
        /// </summary>
        public static string GetString1109()
        {
            return CachedStrings[1109] ?? DecodeString(1109, 30966, 64);
        }

        public static string GetString1110()
        {
            return CachedStrings[1110] ?? DecodeString(1110, 31030, 30);
        }

        /// <summary>
        /// 31060 + 57 = 31117, the start used by 1112.
        /// </summary>
        public static string GetString1111()
        {
            return CachedStrings[1111] ?? DecodeString(1111, 31060, 57);
        }

        public static string GetString1112()
        {
            return CachedStrings[1112] ?? DecodeString(1112, 31117, 31);
        }

        /// <summary>
        /// A 60-wide entry: it spans from 31148 to 31208, and 1114 picks up at 31208.
        /// </summary>
        public static string GetString1113()
        {
            return CachedStrings[1113] ?? DecodeString(1113, 31148, 60);
        }

        /// <summary>
        /// Entries 1114 and 1117 both pass 9 as the third argument but start at 31208 and 31267.
        /// Equal third arguments therefore do not make two entries share a span.
        /// </summary>
        public static string GetString1114()
        {
            return CachedStrings[1114] ?? DecodeString(1114, 31208, 9);
        }

        public static string GetString1115()
        {
            return CachedStrings[1115] ?? DecodeString(1115, 31217, 14);
        }

        public static string GetString1116()
        {
            return CachedStrings[1116] ?? DecodeString(1116, 31231, 36);
        }

        public static string GetString1117()
        {
            return CachedStrings[1117] ?? DecodeString(1117, 31267, 9);
        }

        public static string GetString1118()
        {
            return CachedStrings[1118] ?? DecodeString(1118, 31276, 37);
        }

        public static string GetString1119()
        {
            return CachedStrings[1119] ?? DecodeString(1119, 31313, 26);
        }

        /// <summary>
        /// Two small entries in a row: 1120 spans 4 from 31339 and 1121 spans 5 from 31343. The
        /// next start is 31343 + 5 = 31348.
        /// </summary>
        public static string GetString1120()
        {
            return CachedStrings[1120] ?? DecodeString(1120, 31339, 4);
        }

        /// <summary>
        /// Its second argument, 31343, equals 1120's 31339 plus 4.
        /// </summary>
        public static string GetString1121()
        {
            return CachedStrings[1121] ?? DecodeString(1121, 31343, 5);
        }

        public static string GetString1122()
        {
            return CachedStrings[1122] ?? DecodeString(1122, 31348, 8);
        }

        public static string GetString1123()
        {
            return CachedStrings[1123] ?? DecodeString(1123, 31356, 45);
        }

        public static string GetString1124()
        {
            return CachedStrings[1124] ?? DecodeString(1124, 31401, 39);
        }

        public static string GetString1125()
        {
            return CachedStrings[1125] ?? DecodeString(1125, 31440, 25);
        }

        /// <summary>
        /// 31465 + 59 = 31524, the start given to 1127.
        /// </summary>
        public static string GetString1126()
        {
            return CachedStrings[1126] ?? DecodeString(1126, 31465, 59);
        }

        public static string GetString1127()
        {
            return CachedStrings[1127] ?? DecodeString(1127, 31524, 37);
        }

        public static string GetString1128()
        {
            return CachedStrings[1128] ?? DecodeString(1128, 31561, 17);
        }

        public static string GetString1129()
        {
            return CachedStrings[1129] ?? DecodeString(1129, 31578, 9);
        }

        public static string GetString1130()
        {
            return CachedStrings[1130] ?? DecodeString(1130, 31587, 10);
        }

        public static string GetString1131()
        {
            return CachedStrings[1131] ?? DecodeString(1131, 31597, 14);
        }

        public static string GetString1132()
        {
            return CachedStrings[1132] ?? DecodeString(1132, 31611, 21);
        }

        public static string GetString1133()
        {
            return CachedStrings[1133] ?? DecodeString(1133, 31632, 19);
        }

        /// <summary>
        /// The widest entry in this file. Its third argument is 277 against a typical 10 to 60, so
        /// it runs from 31651 to 31928. Entry 1135 starts right at that end, so no gap is left even
        /// after a long entry.
        /// </summary>
        public static string GetString1134()
        {
            // Only a null slot triggers DecodeString. For this entry that means one call covering
            // 277 positions, where a non-null slot costs a single array read.
            return CachedStrings[1134] ?? DecodeString(1134, 31651, 277);
        }

        /// <summary>
        /// Starts at 31928, the end of 1134's span, and covers 17, up to 31945.
        /// </summary>
        public static string GetString1135()
        {
            return CachedStrings[1135] ?? DecodeString(1135, 31928, 17);
        }

        /// <summary>
        /// Second widest entry here, with a third argument of 89: 31945 + 89 = 32034, the start of
        /// 1137.
        /// </summary>
        public static string GetString1136()
        {
            return CachedStrings[1136] ?? DecodeString(1136, 31945, 89);
        }

        public static string GetString1137()
        {
            return CachedStrings[1137] ?? DecodeString(1137, 32034, 16);
        }

        public static string GetString1138()
        {
            return CachedStrings[1138] ?? DecodeString(1138, 32050, 12);
        }

        public static string GetString1139()
        {
            return CachedStrings[1139] ?? DecodeString(1139, 32062, 38);
        }

        public static string GetString1140()
        {
            return CachedStrings[1140] ?? DecodeString(1140, 32100, 39);
        }

        public static string GetString1141()
        {
            return CachedStrings[1141] ?? DecodeString(1141, 32139, 19);
        }

        public static string GetString1142()
        {
            return CachedStrings[1142] ?? DecodeString(1142, 32158, 23);
        }

        public static string GetString1143()
        {
            return CachedStrings[1143] ?? DecodeString(1143, 32181, 23);
        }

        public static string GetString1144()
        {
            return CachedStrings[1144] ?? DecodeString(1144, 32204, 9);
        }

        public static string GetString1145()
        {
            return CachedStrings[1145] ?? DecodeString(1145, 32213, 22);
        }

        public static string GetString1146()
        {
            return CachedStrings[1146] ?? DecodeString(1146, 32235, 25);
        }

        public static string GetString1147()
        {
            return CachedStrings[1147] ?? DecodeString(1147, 32260, 15);
        }

        /// <summary>
        /// Spans 5 from 32275, and 1149 picks up at 32280.
        /// </summary>
        public static string GetString1148()
        {
            return CachedStrings[1148] ?? DecodeString(1148, 32275, 5);
        }

        public static string GetString1149()
        {
            return CachedStrings[1149] ?? DecodeString(1149, 32280, 19);
        }

        public static string GetString1150()
        {
            return CachedStrings[1150] ?? DecodeString(1150, 32299, 20);
        }

        public static string GetString1151()
        {
            return CachedStrings[1151] ?? DecodeString(1151, 32319, 22);
        }

        public static string GetString1152()
        {
            return CachedStrings[1152] ?? DecodeString(1152, 32341, 25);
        }

        public static string GetString1153()
        {
            return CachedStrings[1153] ?? DecodeString(1153, 32366, 9);
        }

        public static string GetString1154()
        {
            return CachedStrings[1154] ?? DecodeString(1154, 32375, 27);
        }

        public static string GetString1155()
        {
            return CachedStrings[1155] ?? DecodeString(1155, 32402, 11);
        }

        public static string GetString1156()
        {
            return CachedStrings[1156] ?? DecodeString(1156, 32413, 23);
        }

        public static string GetString1157()
        {
            return CachedStrings[1157] ?? DecodeString(1157, 32436, 43);
        }

        public static string GetString1158()
        {
            return CachedStrings[1158] ?? DecodeString(1158, 32479, 14);
        }

        public static string GetString1159()
        {
            return CachedStrings[1159] ?? DecodeString(1159, 32493, 22);
        }

        public static string GetString1160()
        {
            return CachedStrings[1160] ?? DecodeString(1160, 32515, 19);
        }

        public static string GetString1161()
        {
            return CachedStrings[1161] ?? DecodeString(1161, 32534, 25);
        }

        public static string GetString1162()
        {
            return CachedStrings[1162] ?? DecodeString(1162, 32559, 10);
        }

        public static string GetString1163()
        {
            return CachedStrings[1163] ?? DecodeString(1163, 32569, 20);
        }

        public static string GetString1164()
        {
            return CachedStrings[1164] ?? DecodeString(1164, 32589, 12);
        }

        public static string GetString1165()
        {
            return CachedStrings[1165] ?? DecodeString(1165, 32601, 22);
        }

        public static string GetString1166()
        {
            return CachedStrings[1166] ?? DecodeString(1166, 32623, 16);
        }

        /// <summary>
        /// Spans only 4, from 32639 to 32643, where entry 1168 begins.
        /// </summary>
        public static string GetString1167()
        {
            return CachedStrings[1167] ?? DecodeString(1167, 32639, 4);
        }

        public static string GetString1168()
        {
            return CachedStrings[1168] ?? DecodeString(1168, 32643, 20);
        }

        public static string GetString1169()
        {
            return CachedStrings[1169] ?? DecodeString(1169, 32663, 37);
        }

        /// <summary>
        /// Entries 1170 and 1171 both have a third argument of 18. They follow one another, at
        /// 32700 and then 32718, and 1172 begins at 32736.
        /// </summary>
        public static string GetString1170()
        {
            return CachedStrings[1170] ?? DecodeString(1170, 32700, 18);
        }

        public static string GetString1171()
        {
            return CachedStrings[1171] ?? DecodeString(1171, 32718, 18);
        }

        /// <summary>
        /// 32736 + 59 = 32795, the start of 1173.
        /// </summary>
        public static string GetString1172()
        {
            return CachedStrings[1172] ?? DecodeString(1172, 32736, 59);
        }

        public static string GetString1173()
        {
            return CachedStrings[1173] ?? DecodeString(1173, 32795, 21);
        }

        /// <summary>
        /// Another 2-wide entry: 32816 to 32818. The next accessor, 1175, starts exactly there.
        /// </summary>
        public static string GetString1174()
        {
            return CachedStrings[1174] ?? DecodeString(1174, 32816, 2);
        }

        /// <summary>
        /// Spans 51 from 32818, ending at 32869, where 1176 begins.
        /// </summary>
        public static string GetString1175()
        {
            return CachedStrings[1175] ?? DecodeString(1175, 32818, 51);
        }

        public static string GetString1176()
        {
            return CachedStrings[1176] ?? DecodeString(1176, 32869, 9);
        }

        public static string GetString1177()
        {
            return CachedStrings[1177] ?? DecodeString(1177, 32878, 4);
        }

        public static string GetString1178()
        {
            return CachedStrings[1178] ?? DecodeString(1178, 32882, 14);
        }

        public static string GetString1179()
        {
            return CachedStrings[1179] ?? DecodeString(1179, 32896, 27);
        }

        public static string GetString1180()
        {
            return CachedStrings[1180] ?? DecodeString(1180, 32923, 5);
        }

        public static string GetString1181()
        {
            return CachedStrings[1181] ?? DecodeString(1181, 32928, 14);
        }

        public static string GetString1182()
        {
            return CachedStrings[1182] ?? DecodeString(1182, 32942, 24);
        }

        public static string GetString1183()
        {
            return CachedStrings[1183] ?? DecodeString(1183, 32966, 16);
        }

        public static string GetString1184()
        {
            return CachedStrings[1184] ?? DecodeString(1184, 32982, 34);
        }

        public static string GetString1185()
        {
            return CachedStrings[1185] ?? DecodeString(1185, 33016, 37);
        }

        public static string GetString1186()
        {
            return CachedStrings[1186] ?? DecodeString(1186, 33053, 16);
        }

        public static string GetString1187()
        {
            return CachedStrings[1187] ?? DecodeString(1187, 33069, 15);
        }

        public static string GetString1188()
        {
            return CachedStrings[1188] ?? DecodeString(1188, 33084, 23);
        }

        public static string GetString1189()
        {
            return CachedStrings[1189] ?? DecodeString(1189, 33107, 17);
        }

        public static string GetString1190()
        {
            return CachedStrings[1190] ?? DecodeString(1190, 33124, 9);
        }

        public static string GetString1191()
        {
            return CachedStrings[1191] ?? DecodeString(1191, 33133, 19);
        }

        public static string GetString1192()
        {
            return CachedStrings[1192] ?? DecodeString(1192, 33152, 15);
        }

        public static string GetString1193()
        {
            return CachedStrings[1193] ?? DecodeString(1193, 33167, 22);
        }

        public static string GetString1194()
        {
            return CachedStrings[1194] ?? DecodeString(1194, 33189, 8);
        }

        public static string GetString1195()
        {
            return CachedStrings[1195] ?? DecodeString(1195, 33197, 29);
        }

        public static string GetString1196()
        {
            return CachedStrings[1196] ?? DecodeString(1196, 33226, 16);
        }

        public static string GetString1197()
        {
            return CachedStrings[1197] ?? DecodeString(1197, 33242, 18);
        }

        public static string GetString1198()
        {
            return CachedStrings[1198] ?? DecodeString(1198, 33260, 4);
        }

        /// <summary>
        /// 33264 + 46 = 33310, passed as the second argument of 1200.
        /// </summary>
        public static string GetString1199()
        {
            return CachedStrings[1199] ?? DecodeString(1199, 33264, 46);
        }

        public static string GetString1200()
        {
            return CachedStrings[1200] ?? DecodeString(1200, 33310, 11);
        }

        public static string GetString1201()
        {
            return CachedStrings[1201] ?? DecodeString(1201, 33321, 5);
        }

        public static string GetString1202()
        {
            return CachedStrings[1202] ?? DecodeString(1202, 33326, 19);
        }

        public static string GetString1203()
        {
            return CachedStrings[1203] ?? DecodeString(1203, 33345, 24);
        }

        /// <summary>
        /// Spans 56 from 33369; 1205 therefore starts at 33425.
        /// </summary>
        public static string GetString1204()
        {
            return CachedStrings[1204] ?? DecodeString(1204, 33369, 56);
        }

        public static string GetString1205()
        {
            return CachedStrings[1205] ?? DecodeString(1205, 33425, 10);
        }

        /// <summary>
        /// Entries 1206, 1209 and 1212 each pass 4 as the third argument but start at 33435, 33476
        /// and 33540. Each slot is looked up by its own entry number, not by the span.
        /// </summary>
        public static string GetString1206()
        {
            return CachedStrings[1206] ?? DecodeString(1206, 33435, 4);
        }

        public static string GetString1207()
        {
            return CachedStrings[1207] ?? DecodeString(1207, 33439, 27);
        }

        public static string GetString1208()
        {
            return CachedStrings[1208] ?? DecodeString(1208, 33466, 10);
        }

        public static string GetString1209()
        {
            return CachedStrings[1209] ?? DecodeString(1209, 33476, 4);
        }

        public static string GetString1210()
        {
            return CachedStrings[1210] ?? DecodeString(1210, 33480, 39);
        }

        public static string GetString1211()
        {
            return CachedStrings[1211] ?? DecodeString(1211, 33519, 21);
        }

        public static string GetString1212()
        {
            return CachedStrings[1212] ?? DecodeString(1212, 33540, 4);
        }

        public static string GetString1213()
        {
            return CachedStrings[1213] ?? DecodeString(1213, 33544, 44);
        }

        public static string GetString1214()
        {
            return CachedStrings[1214] ?? DecodeString(1214, 33588, 23);
        }

        public static string GetString1215()
        {
            return CachedStrings[1215] ?? DecodeString(1215, 33611, 50);
        }

        public static string GetString1216()
        {
            return CachedStrings[1216] ?? DecodeString(1216, 33661, 16);
        }

        public static string GetString1217()
        {
            return CachedStrings[1217] ?? DecodeString(1217, 33677, 12);
        }

        public static string GetString1218()
        {
            return CachedStrings[1218] ?? DecodeString(1218, 33689, 29);
        }

        public static string GetString1219()
        {
            return CachedStrings[1219] ?? DecodeString(1219, 33718, 21);
        }

        public static string GetString1220()
        {
            return CachedStrings[1220] ?? DecodeString(1220, 33739, 18);
        }

        public static string GetString1221()
        {
            return CachedStrings[1221] ?? DecodeString(1221, 33757, 36);
        }

        public static string GetString1222()
        {
            return CachedStrings[1222] ?? DecodeString(1222, 33793, 17);
        }

        public static string GetString1223()
        {
            return CachedStrings[1223] ?? DecodeString(1223, 33810, 13);
        }

        /// <summary>
        /// 33823 + 64 = 33887, the start used by 1225.
        /// </summary>
        public static string GetString1224()
        {
            return CachedStrings[1224] ?? DecodeString(1224, 33823, 64);
        }

        public static string GetString1225()
        {
            return CachedStrings[1225] ?? DecodeString(1225, 33887, 16);
        }

        public static string GetString1226()
        {
            return CachedStrings[1226] ?? DecodeString(1226, 33903, 11);
        }

        public static string GetString1227()
        {
            return CachedStrings[1227] ?? DecodeString(1227, 33914, 49);
        }

        public static string GetString1228()
        {
            return CachedStrings[1228] ?? DecodeString(1228, 33963, 25);
        }

        public static string GetString1229()
        {
            return CachedStrings[1229] ?? DecodeString(1229, 33988, 17);
        }

        /// <summary>
        /// A 73-wide entry from 34005, so 1231 starts at 34078.
        /// </summary>
        public static string GetString1230()
        {
            return CachedStrings[1230] ?? DecodeString(1230, 34005, 73);
        }

        public static string GetString1231()
        {
            return CachedStrings[1231] ?? DecodeString(1231, 34078, 14);
        }

        public static string GetString1232()
        {
            return CachedStrings[1232] ?? DecodeString(1232, 34092, 8);
        }

        public static string GetString1233()
        {
            return CachedStrings[1233] ?? DecodeString(1233, 34100, 32);
        }

        public static string GetString1234()
        {
            return CachedStrings[1234] ?? DecodeString(1234, 34132, 9);
        }

        /// <summary>
        /// The third argument is 3, so the span is 34141 to 34144, where 1236 begins.
        /// </summary>
        public static string GetString1235()
        {
            return CachedStrings[1235] ?? DecodeString(1235, 34141, 3);
        }

        public static string GetString1236()
        {
            return CachedStrings[1236] ?? DecodeString(1236, 34144, 51);
        }

        public static string GetString1237()
        {
            return CachedStrings[1237] ?? DecodeString(1237, 34195, 11);
        }

        public static string GetString1238()
        {
            return CachedStrings[1238] ?? DecodeString(1238, 34206, 7);
        }

        public static string GetString1239()
        {
            return CachedStrings[1239] ?? DecodeString(1239, 34213, 45);
        }

        public static string GetString1240()
        {
            return CachedStrings[1240] ?? DecodeString(1240, 34258, 19);
        }

        public static string GetString1241()
        {
            return CachedStrings[1241] ?? DecodeString(1241, 34277, 14);
        }

        /// <summary>
        /// Entries 1242 and 1245 both span 70, from 34291 and from 34394. The ends are 34361 and
        /// 34464, each the start of the accessor right after.
        /// </summary>
        public static string GetString1242()
        {
            return CachedStrings[1242] ?? DecodeString(1242, 34291, 70);
        }

        public static string GetString1243()
        {
            return CachedStrings[1243] ?? DecodeString(1243, 34361, 19);
        }

        public static string GetString1244()
        {
            return CachedStrings[1244] ?? DecodeString(1244, 34380, 14);
        }

        /// <summary>
        /// 34394 + 70 = 34464, where 1246 begins.
        /// </summary>
        public static string GetString1245()
        {
            return CachedStrings[1245] ?? DecodeString(1245, 34394, 70);
        }

        public static string GetString1246()
        {
            return CachedStrings[1246] ?? DecodeString(1246, 34464, 15);
        }

        public static string GetString1247()
        {
            return CachedStrings[1247] ?? DecodeString(1247, 34479, 16);
        }

        public static string GetString1248()
        {
            return CachedStrings[1248] ?? DecodeString(1248, 34495, 17);
        }

        public static string GetString1249()
        {
            return CachedStrings[1249] ?? DecodeString(1249, 34512, 18);
        }

        public static string GetString1250()
        {
            return CachedStrings[1250] ?? DecodeString(1250, 34530, 16);
        }

        public static string GetString1251()
        {
            return CachedStrings[1251] ?? DecodeString(1251, 34546, 11);
        }

        public static string GetString1252()
        {
            return CachedStrings[1252] ?? DecodeString(1252, 34557, 59);
        }

        public static string GetString1253()
        {
            return CachedStrings[1253] ?? DecodeString(1253, 34616, 24);
        }

        public static string GetString1254()
        {
            return CachedStrings[1254] ?? DecodeString(1254, 34640, 19);
        }

        public static string GetString1255()
        {
            return CachedStrings[1255] ?? DecodeString(1255, 34659, 50);
        }

        public static string GetString1256()
        {
            return CachedStrings[1256] ?? DecodeString(1256, 34709, 14);
        }

        public static string GetString1257()
        {
            return CachedStrings[1257] ?? DecodeString(1257, 34723, 6);
        }

        /// <summary>
        /// Spans 71 from 34729; 34729 + 71 = 34800, the start of 1259.
        /// </summary>
        public static string GetString1258()
        {
            return CachedStrings[1258] ?? DecodeString(1258, 34729, 71);
        }

        public static string GetString1259()
        {
            return CachedStrings[1259] ?? DecodeString(1259, 34800, 14);
        }

        public static string GetString1260()
        {
            return CachedStrings[1260] ?? DecodeString(1260, 34814, 9);
        }

        public static string GetString1261()
        {
            return CachedStrings[1261] ?? DecodeString(1261, 34823, 49);
        }

        public static string GetString1262()
        {
            return CachedStrings[1262] ?? DecodeString(1262, 34872, 13);
        }

        public static string GetString1263()
        {
            return CachedStrings[1263] ?? DecodeString(1263, 34885, 8);
        }

        public static string GetString1264()
        {
            return CachedStrings[1264] ?? DecodeString(1264, 34893, 28);
        }

        public static string GetString1265()
        {
            return CachedStrings[1265] ?? DecodeString(1265, 34921, 6);
        }

        public static string GetString1266()
        {
            return CachedStrings[1266] ?? DecodeString(1266, 34927, 57);
        }

        public static string GetString1267()
        {
            return CachedStrings[1267] ?? DecodeString(1267, 34984, 21);
        }

        public static string GetString1268()
        {
            return CachedStrings[1268] ?? DecodeString(1268, 35005, 14);
        }

        public static string GetString1269()
        {
            return CachedStrings[1269] ?? DecodeString(1269, 35019, 42);
        }

        public static string GetString1270()
        {
            return CachedStrings[1270] ?? DecodeString(1270, 35061, 15);
        }

        public static string GetString1271()
        {
            return CachedStrings[1271] ?? DecodeString(1271, 35076, 23);
        }

        public static string GetString1272()
        {
            return CachedStrings[1272] ?? DecodeString(1272, 35099, 13);
        }

        public static string GetString1273()
        {
            return CachedStrings[1273] ?? DecodeString(1273, 35112, 24);
        }

        public static string GetString1274()
        {
            return CachedStrings[1274] ?? DecodeString(1274, 35136, 17);
        }

        public static string GetString1275()
        {
            return CachedStrings[1275] ?? DecodeString(1275, 35153, 10);
        }

        public static string GetString1276()
        {
            return CachedStrings[1276] ?? DecodeString(1276, 35163, 39);
        }

        public static string GetString1277()
        {
            return CachedStrings[1277] ?? DecodeString(1277, 35202, 15);
        }

        public static string GetString1278()
        {
            return CachedStrings[1278] ?? DecodeString(1278, 35217, 20);
        }

        public static string GetString1279()
        {
            return CachedStrings[1279] ?? DecodeString(1279, 35237, 22);
        }

        public static string GetString1280()
        {
            return CachedStrings[1280] ?? DecodeString(1280, 35259, 15);
        }

        public static string GetString1281()
        {
            return CachedStrings[1281] ?? DecodeString(1281, 35274, 42);
        }

        public static string GetString1282()
        {
            return CachedStrings[1282] ?? DecodeString(1282, 35316, 23);
        }

        public static string GetString1283()
        {
            return CachedStrings[1283] ?? DecodeString(1283, 35339, 9);
        }

        /// <summary>
        /// One of the longer entries, 76 wide: 35348 + 76 = 35424, the start of 1285.
        /// </summary>
        public static string GetString1284()
        {
            return CachedStrings[1284] ?? DecodeString(1284, 35348, 76);
        }

        public static string GetString1285()
        {
            return CachedStrings[1285] ?? DecodeString(1285, 35424, 22);
        }

        public static string GetString1286()
        {
            return CachedStrings[1286] ?? DecodeString(1286, 35446, 4);
        }

        public static string GetString1287()
        {
            return CachedStrings[1287] ?? DecodeString(1287, 35450, 8);
        }

        public static string GetString1288()
        {
            return CachedStrings[1288] ?? DecodeString(1288, 35458, 11);
        }

        public static string GetString1289()
        {
            return CachedStrings[1289] ?? DecodeString(1289, 35469, 23);
        }

        public static string GetString1290()
        {
            return CachedStrings[1290] ?? DecodeString(1290, 35492, 30);
        }

        public static string GetString1291()
        {
            return CachedStrings[1291] ?? DecodeString(1291, 35522, 23);
        }

        public static string GetString1292()
        {
            return CachedStrings[1292] ?? DecodeString(1292, 35545, 18);
        }

        public static string GetString1293()
        {
            return CachedStrings[1293] ?? DecodeString(1293, 35563, 19);
        }

        public static string GetString1294()
        {
            return CachedStrings[1294] ?? DecodeString(1294, 35582, 16);
        }

        public static string GetString1295()
        {
            return CachedStrings[1295] ?? DecodeString(1295, 35598, 13);
        }

        public static string GetString1296()
        {
            return CachedStrings[1296] ?? DecodeString(1296, 35611, 23);
        }

        public static string GetString1297()
        {
            return CachedStrings[1297] ?? DecodeString(1297, 35634, 17);
        }

        public static string GetString1298()
        {
            return CachedStrings[1298] ?? DecodeString(1298, 35651, 49);
        }

        /// <summary>
        /// Spans 81 from 35700, the second largest after 1134 and 1136. The next accessor, 1300,
        /// starts at 35781.
        /// </summary>
        public static string GetString1299()
        {
            return CachedStrings[1299] ?? DecodeString(1299, 35700, 81);
        }

        public static string GetString1300()
        {
            return CachedStrings[1300] ?? DecodeString(1300, 35781, 31);
        }

        public static string GetString1301()
        {
            return CachedStrings[1301] ?? DecodeString(1301, 35812, 12);
        }

        public static string GetString1302()
        {
            return CachedStrings[1302] ?? DecodeString(1302, 35824, 20);
        }

        /// <summary>
        /// Entries 1303, 1304 and 1305 each pass 18 and sit back to back, at 35844, 35862 and
        /// 35880. Entry 1306 then begins at 35898.
        /// </summary>
        public static string GetString1303()
        {
            return CachedStrings[1303] ?? DecodeString(1303, 35844, 18);
        }

        public static string GetString1304()
        {
            return CachedStrings[1304] ?? DecodeString(1304, 35862, 18);
        }

        /// <summary>
        /// The last of the three 18-wide entries: 35880 + 18 = 35898.
        /// </summary>
        public static string GetString1305()
        {
            return CachedStrings[1305] ?? DecodeString(1305, 35880, 18);
        }

        public static string GetString1306()
        {
            return CachedStrings[1306] ?? DecodeString(1306, 35898, 15);
        }

        public static string GetString1307()
        {
            return CachedStrings[1307] ?? DecodeString(1307, 35913, 17);
        }

        /// <summary>
        /// Spans just 3, from 35930 to 35933, where 1309 begins.
        /// </summary>
        public static string GetString1308()
        {
            return CachedStrings[1308] ?? DecodeString(1308, 35930, 3);
        }

        /// <summary>
        /// Spans 78 from 35933, so 1310 starts at 36011.
        /// </summary>
        public static string GetString1309()
        {
            return CachedStrings[1309] ?? DecodeString(1309, 35933, 78);
        }

        public static string GetString1310()
        {
            return CachedStrings[1310] ?? DecodeString(1310, 36011, 20);
        }

        public static string GetString1311()
        {
            return CachedStrings[1311] ?? DecodeString(1311, 36031, 33);
        }

        public static string GetString1312()
        {
            return CachedStrings[1312] ?? DecodeString(1312, 36064, 13);
        }

        public static string GetString1313()
        {
            return CachedStrings[1313] ?? DecodeString(1313, 36077, 8);
        }

        public static string GetString1314()
        {
            return CachedStrings[1314] ?? DecodeString(1314, 36085, 19);
        }

        public static string GetString1315()
        {
            return CachedStrings[1315] ?? DecodeString(1315, 36104, 16);
        }

        public static string GetString1316()
        {
            return CachedStrings[1316] ?? DecodeString(1316, 36120, 12);
        }

        public static string GetString1317()
        {
            return CachedStrings[1317] ?? DecodeString(1317, 36132, 8);
        }

        public static string GetString1318()
        {
            return CachedStrings[1318] ?? DecodeString(1318, 36140, 10);
        }

        public static string GetString1319()
        {
            return CachedStrings[1319] ?? DecodeString(1319, 36150, 4);
        }

        public static string GetString1320()
        {
            return CachedStrings[1320] ?? DecodeString(1320, 36154, 16);
        }

        public static string GetString1321()
        {
            return CachedStrings[1321] ?? DecodeString(1321, 36170, 17);
        }

        public static string GetString1322()
        {
            return CachedStrings[1322] ?? DecodeString(1322, 36187, 29);
        }

        public static string GetString1323()
        {
            return CachedStrings[1323] ?? DecodeString(1323, 36216, 14);
        }

        public static string GetString1324()
        {
            return CachedStrings[1324] ?? DecodeString(1324, 36230, 16);
        }

        public static string GetString1325()
        {
            return CachedStrings[1325] ?? DecodeString(1325, 36246, 33);
        }

        public static string GetString1326()
        {
            return CachedStrings[1326] ?? DecodeString(1326, 36279, 11);
        }

        /// <summary>
        /// Entries 1327 and 1328 both span 8, at 36290 and 36298. Entry 1329 begins at 36306.
        /// </summary>
        public static string GetString1327()
        {
            return CachedStrings[1327] ?? DecodeString(1327, 36290, 8);
        }

        public static string GetString1328()
        {
            return CachedStrings[1328] ?? DecodeString(1328, 36298, 8);
        }

        public static string GetString1329()
        {
            return CachedStrings[1329] ?? DecodeString(1329, 36306, 7);
        }

        public static string GetString1330()
        {
            return CachedStrings[1330] ?? DecodeString(1330, 36313, 19);
        }

        public static string GetString1331()
        {
            return CachedStrings[1331] ?? DecodeString(1331, 36332, 9);
        }

        public static string GetString1332()
        {
            return CachedStrings[1332] ?? DecodeString(1332, 36341, 10);
        }

        public static string GetString1333()
        {
            return CachedStrings[1333] ?? DecodeString(1333, 36351, 9);
        }

        public static string GetString1334()
        {
            return CachedStrings[1334] ?? DecodeString(1334, 36360, 21);
        }

        public static string GetString1335()
        {
            return CachedStrings[1335] ?? DecodeString(1335, 36381, 11);
        }

        public static string GetString1336()
        {
            return CachedStrings[1336] ?? DecodeString(1336, 36392, 17);
        }

        public static string GetString1337()
        {
            return CachedStrings[1337] ?? DecodeString(1337, 36409, 15);
        }

        public static string GetString1338()
        {
            return CachedStrings[1338] ?? DecodeString(1338, 36424, 4);
        }

        public static string GetString1339()
        {
            return CachedStrings[1339] ?? DecodeString(1339, 36428, 14);
        }

        public static string GetString1340()
        {
            return CachedStrings[1340] ?? DecodeString(1340, 36442, 12);
        }

        public static string GetString1341()
        {
            return CachedStrings[1341] ?? DecodeString(1341, 36454, 17);
        }

        public static string GetString1342()
        {
            return CachedStrings[1342] ?? DecodeString(1342, 36471, 15);
        }

        public static string GetString1343()
        {
            return CachedStrings[1343] ?? DecodeString(1343, 36486, 6);
        }

        /// <summary>
        /// Entries 1344 and 1345 both span 10: 36492 to 36502, then 36502 to 36512.
        /// </summary>
        public static string GetString1344()
        {
            return CachedStrings[1344] ?? DecodeString(1344, 36492, 10);
        }

        public static string GetString1345()
        {
            return CachedStrings[1345] ?? DecodeString(1345, 36502, 10);
        }

        public static string GetString1346()
        {
            return CachedStrings[1346] ?? DecodeString(1346, 36512, 11);
        }

        public static string GetString1347()
        {
            return CachedStrings[1347] ?? DecodeString(1347, 36523, 8);
        }

        public static string GetString1348()
        {
            return CachedStrings[1348] ?? DecodeString(1348, 36531, 8);
        }

        public static string GetString1349()
        {
            return CachedStrings[1349] ?? DecodeString(1349, 36539, 10);
        }

        public static string GetString1350()
        {
            return CachedStrings[1350] ?? DecodeString(1350, 36549, 11);
        }

        public static string GetString1351()
        {
            return CachedStrings[1351] ?? DecodeString(1351, 36560, 27);
        }

        public static string GetString1352()
        {
            return CachedStrings[1352] ?? DecodeString(1352, 36587, 37);
        }

        public static string GetString1353()
        {
            return CachedStrings[1353] ?? DecodeString(1353, 36624, 33);
        }

        /// <summary>
        /// A 53-wide entry from 36657 to 36710. Entry 1359 has the same width, from 36779 to 36832.
        /// </summary>
        public static string GetString1354()
        {
            return CachedStrings[1354] ?? DecodeString(1354, 36657, 53);
        }

        public static string GetString1355()
        {
            return CachedStrings[1355] ?? DecodeString(1355, 36710, 8);
        }

        public static string GetString1356()
        {
            return CachedStrings[1356] ?? DecodeString(1356, 36718, 12);
        }

        public static string GetString1357()
        {
            return CachedStrings[1357] ?? DecodeString(1357, 36730, 12);
        }

        public static string GetString1358()
        {
            return CachedStrings[1358] ?? DecodeString(1358, 36742, 37);
        }

        public static string GetString1359()
        {
            return CachedStrings[1359] ?? DecodeString(1359, 36779, 53);
        }

        public static string GetString1360()
        {
            return CachedStrings[1360] ?? DecodeString(1360, 36832, 43);
        }

        public static string GetString1361()
        {
            return CachedStrings[1361] ?? DecodeString(1361, 36875, 33);
        }

        /// <summary>
        /// Entries 1362 and 1363 both pass 30, and 1364 and 1365 both pass 33. The starts step
        /// 36908, 36938, 36968, 37001, and 37034 is taken up by 1366.
        /// </summary>
        public static string GetString1362()
        {
            return CachedStrings[1362] ?? DecodeString(1362, 36908, 30);
        }

        public static string GetString1363()
        {
            return CachedStrings[1363] ?? DecodeString(1363, 36938, 30);
        }

        public static string GetString1364()
        {
            return CachedStrings[1364] ?? DecodeString(1364, 36968, 33);
        }

        public static string GetString1365()
        {
            return CachedStrings[1365] ?? DecodeString(1365, 37001, 33);
        }

        public static string GetString1366()
        {
            return CachedStrings[1366] ?? DecodeString(1366, 37034, 10);
        }

        /// <summary>
        /// Entries 1367 through 1369 each span 12: 37044, 37056 and 37068. Entry 1370 begins at
        /// 37080.
        /// </summary>
        public static string GetString1367()
        {
            return CachedStrings[1367] ?? DecodeString(1367, 37044, 12);
        }

        public static string GetString1368()
        {
            return CachedStrings[1368] ?? DecodeString(1368, 37056, 12);
        }

        public static string GetString1369()
        {
            return CachedStrings[1369] ?? DecodeString(1369, 37068, 12);
        }

        public static string GetString1370()
        {
            return CachedStrings[1370] ?? DecodeString(1370, 37080, 14);
        }

        public static string GetString1371()
        {
            return CachedStrings[1371] ?? DecodeString(1371, 37094, 14);
        }

        public static string GetString1372()
        {
            return CachedStrings[1372] ?? DecodeString(1372, 37108, 19);
        }

        public static string GetString1373()
        {
            return CachedStrings[1373] ?? DecodeString(1373, 37127, 24);
        }

        public static string GetString1374()
        {
            return CachedStrings[1374] ?? DecodeString(1374, 37151, 44);
        }

        public static string GetString1375()
        {
            return CachedStrings[1375] ?? DecodeString(1375, 37195, 43);
        }

        public static string GetString1376()
        {
            return CachedStrings[1376] ?? DecodeString(1376, 37238, 42);
        }

        public static string GetString1377()
        {
            return CachedStrings[1377] ?? DecodeString(1377, 37280, 14);
        }

        public static string GetString1378()
        {
            return CachedStrings[1378] ?? DecodeString(1378, 37294, 14);
        }

        public static string GetString1379()
        {
            return CachedStrings[1379] ?? DecodeString(1379, 37308, 18);
        }

        public static string GetString1380()
        {
            return CachedStrings[1380] ?? DecodeString(1380, 37326, 21);
        }

        public static string GetString1381()
        {
            return CachedStrings[1381] ?? DecodeString(1381, 37347, 23);
        }

        public static string GetString1382()
        {
            return CachedStrings[1382] ?? DecodeString(1382, 37370, 26);
        }

        public static string GetString1383()
        {
            return CachedStrings[1383] ?? DecodeString(1383, 37396, 34);
        }

        /// <summary>
        /// 37430 + 50 = 37480, the start of 1385.
        /// </summary>
        public static string GetString1384()
        {
            return CachedStrings[1384] ?? DecodeString(1384, 37430, 50);
        }

        public static string GetString1385()
        {
            return CachedStrings[1385] ?? DecodeString(1385, 37480, 17);
        }

        public static string GetString1386()
        {
            return CachedStrings[1386] ?? DecodeString(1386, 37497, 29);
        }

        public static string GetString1387()
        {
            return CachedStrings[1387] ?? DecodeString(1387, 37526, 37);
        }

        /// <summary>
        /// Spans 57 from 37563, so 1389 begins at 37620.
        /// </summary>
        public static string GetString1388()
        {
            return CachedStrings[1388] ?? DecodeString(1388, 37563, 57);
        }

        public static string GetString1389()
        {
            return CachedStrings[1389] ?? DecodeString(1389, 37620, 24);
        }

        public static string GetString1390()
        {
            return CachedStrings[1390] ?? DecodeString(1390, 37644, 44);
        }

        public static string GetString1391()
        {
            return CachedStrings[1391] ?? DecodeString(1391, 37688, 35);
        }

        public static string GetString1392()
        {
            return CachedStrings[1392] ?? DecodeString(1392, 37723, 25);
        }

        public static string GetString1393()
        {
            return CachedStrings[1393] ?? DecodeString(1393, 37748, 45);
        }

        public static string GetString1394()
        {
            return CachedStrings[1394] ?? DecodeString(1394, 37793, 51);
        }

        public static string GetString1395()
        {
            return CachedStrings[1395] ?? DecodeString(1395, 37844, 31);
        }

        public static string GetString1396()
        {
            return CachedStrings[1396] ?? DecodeString(1396, 37875, 7);
        }

        public static string GetString1397()
        {
            return CachedStrings[1397] ?? DecodeString(1397, 37882, 9);
        }

        public static string GetString1398()
        {
            return CachedStrings[1398] ?? DecodeString(1398, 37891, 9);
        }

        public static string GetString1399()
        {
            return CachedStrings[1399] ?? DecodeString(1399, 37900, 25);
        }

        public static string GetString1400()
        {
            return CachedStrings[1400] ?? DecodeString(1400, 37925, 45);
        }

        public static string GetString1401()
        {
            return CachedStrings[1401] ?? DecodeString(1401, 37970, 22);
        }

        /// <summary>
        /// 37992 + 42 = 38034, handed on to 1403.
        /// </summary>
        public static string GetString1402()
        {
            return CachedStrings[1402] ?? DecodeString(1402, 37992, 42);
        }

        public static string GetString1403()
        {
            return CachedStrings[1403] ?? DecodeString(1403, 38034, 23);
        }

        public static string GetString1404()
        {
            return CachedStrings[1404] ?? DecodeString(1404, 38057, 43);
        }

        public static string GetString1405()
        {
            return CachedStrings[1405] ?? DecodeString(1405, 38100, 24);
        }

        public static string GetString1406()
        {
            return CachedStrings[1406] ?? DecodeString(1406, 38124, 44);
        }

        public static string GetString1407()
        {
            return CachedStrings[1407] ?? DecodeString(1407, 38168, 15);
        }

        public static string GetString1408()
        {
            return CachedStrings[1408] ?? DecodeString(1408, 38183, 8);
        }

        /// <summary>
        /// Entries 1409, 1410 and 1411 each span 10, at 38191, 38201 and 38211. Entry 1412 begins
        /// at 38221.
        /// </summary>
        public static string GetString1409()
        {
            return CachedStrings[1409] ?? DecodeString(1409, 38191, 10);
        }

        public static string GetString1410()
        {
            return CachedStrings[1410] ?? DecodeString(1410, 38201, 10);
        }

        public static string GetString1411()
        {
            return CachedStrings[1411] ?? DecodeString(1411, 38211, 10);
        }

        public static string GetString1412()
        {
            return CachedStrings[1412] ?? DecodeString(1412, 38221, 30);
        }

        public static string GetString1413()
        {
            return CachedStrings[1413] ?? DecodeString(1413, 38251, 7);
        }

        /// <summary>
        /// 38258 + 63 = 38321, the start of 1415.
        /// </summary>
        public static string GetString1414()
        {
            return CachedStrings[1414] ?? DecodeString(1414, 38258, 63);
        }

        public static string GetString1415()
        {
            return CachedStrings[1415] ?? DecodeString(1415, 38321, 14);
        }

        public static string GetString1416()
        {
            return CachedStrings[1416] ?? DecodeString(1416, 38335, 11);
        }

        public static string GetString1417()
        {
            return CachedStrings[1417] ?? DecodeString(1417, 38346, 10);
        }

        /// <summary>
        /// The smallest span in the file, a third argument of 1: from 38356 to 38357. Entry 1419
        /// starts at that end.
        /// </summary>
        public static string GetString1418()
        {
            return CachedStrings[1418] ?? DecodeString(1418, 38356, 1);
        }

        /// <summary>
        /// Also 1 wide, from 38357 to 38358. Two single-width entries in a row still move the chain
        /// forward by one each.
        /// </summary>
        public static string GetString1419()
        {
            return CachedStrings[1419] ?? DecodeString(1419, 38357, 1);
        }

        public static string GetString1420()
        {
            return CachedStrings[1420] ?? DecodeString(1420, 38358, 10);
        }

        public static string GetString1421()
        {
            return CachedStrings[1421] ?? DecodeString(1421, 38368, 15);
        }

        /// <summary>
        /// A third single-width entry, from 38383 to 38384, where 1423 starts.
        /// </summary>
        public static string GetString1422()
        {
            return CachedStrings[1422] ?? DecodeString(1422, 38383, 1);
        }

        public static string GetString1423()
        {
            return CachedStrings[1423] ?? DecodeString(1423, 38384, 10);
        }

        public static string GetString1424()
        {
            return CachedStrings[1424] ?? DecodeString(1424, 38394, 25);
        }

        public static string GetString1425()
        {
            return CachedStrings[1425] ?? DecodeString(1425, 38419, 10);
        }

        public static string GetString1426()
        {
            return CachedStrings[1426] ?? DecodeString(1426, 38429, 15);
        }

        public static string GetString1427()
        {
            return CachedStrings[1427] ?? DecodeString(1427, 38444, 14);
        }

        public static string GetString1428()
        {
            return CachedStrings[1428] ?? DecodeString(1428, 38458, 21);
        }

        public static string GetString1429()
        {
            return CachedStrings[1429] ?? DecodeString(1429, 38479, 12);
        }

        /// <summary>
        /// Spans 10 from 38491; 1431 starts at 38501.
        /// </summary>
        public static string GetString1430()
        {
            return CachedStrings[1430] ?? DecodeString(1430, 38491, 10);
        }

        public static string GetString1431()
        {
            return CachedStrings[1431] ?? DecodeString(1431, 38501, 19);
        }

        public static string GetString1432()
        {
            return CachedStrings[1432] ?? DecodeString(1432, 38520, 13);
        }

        public static string GetString1433()
        {
            return CachedStrings[1433] ?? DecodeString(1433, 38533, 19);
        }

        public static string GetString1434()
        {
            return CachedStrings[1434] ?? DecodeString(1434, 38552, 9);
        }

        public static string GetString1435()
        {
            return CachedStrings[1435] ?? DecodeString(1435, 38561, 22);
        }

        public static string GetString1436()
        {
            return CachedStrings[1436] ?? DecodeString(1436, 38583, 9);
        }

        public static string GetString1437()
        {
            return CachedStrings[1437] ?? DecodeString(1437, 38592, 19);
        }

        public static string GetString1438()
        {
            return CachedStrings[1438] ?? DecodeString(1438, 38611, 11);
        }

        public static string GetString1439()
        {
            return CachedStrings[1439] ?? DecodeString(1439, 38622, 22);
        }

        public static string GetString1440()
        {
            return CachedStrings[1440] ?? DecodeString(1440, 38644, 10);
        }

        public static string GetString1441()
        {
            return CachedStrings[1441] ?? DecodeString(1441, 38654, 19);
        }

        public static string GetString1442()
        {
            return CachedStrings[1442] ?? DecodeString(1442, 38673, 18);
        }

        public static string GetString1443()
        {
            return CachedStrings[1443] ?? DecodeString(1443, 38691, 8);
        }

        public static string GetString1444()
        {
            return CachedStrings[1444] ?? DecodeString(1444, 38699, 14);
        }

        public static string GetString1445()
        {
            return CachedStrings[1445] ?? DecodeString(1445, 38713, 11);
        }

        public static string GetString1446()
        {
            return CachedStrings[1446] ?? DecodeString(1446, 38724, 17);
        }

        /// <summary>
        /// Entries 1446 and 1447 both span 17, from 38724 and from 38741, and 1448 begins at 38758.
        /// </summary>
        public static string GetString1447()
        {
            return CachedStrings[1447] ?? DecodeString(1447, 38741, 17);
        }

        public static string GetString1448()
        {
            return CachedStrings[1448] ?? DecodeString(1448, 38758, 18);
        }

        public static string GetString1449()
        {
            return CachedStrings[1449] ?? DecodeString(1449, 38776, 10);
        }

        public static string GetString1450()
        {
            return CachedStrings[1450] ?? DecodeString(1450, 38786, 19);
        }

        /// <summary>
        /// Last accessor in this file. It spans 26 from 38805, so the chain here ends at 38831.
        /// Counting from 30755, the 350 entries cover 8076 positions in total.
        /// </summary>
        public static string GetString1451()
        {
            // Like every accessor above, this one returns the cached slot when it is non-null and
            // otherwise returns DecodeString's result directly. The shown code does not write to
            // CachedStrings itself.
            return CachedStrings[1451] ?? DecodeString(1451, 38805, 26);
        }
    }
}
