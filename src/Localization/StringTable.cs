/*
 * Maps each number from 368 to 736 to a string. Each accessor returns the entry already held in
 * CachedStrings at that number, and calls DecodeString only when that entry is null. Every call
 * passes three integers: the accessor's own number, a second value and a third value. Across the
 * whole run, each second value equals the previous call's second value plus its third value. The
 * intervals from second to second plus third therefore tile one unbroken range, from 16217 up to
 * 23323, with no gap or overlap. The accessors share only CachedStrings and DecodeString, and none
 * of them assigns to CachedStrings itself.
 */
namespace Localization
{
    internal partial class StringTable
    {
        /// <summary>
        /// The methods are public and static, but they are declared inside an internal class, so C#
        /// limits them to the same assembly. They are called on the type and need no instance. The
        /// null-coalescing operator reads CachedStrings[368] once. If that value is non-null, it is
        /// returned and DecodeString is not evaluated at all. Only a null slot reaches
        /// DecodeString(368, 16217, 4). Whatever DecodeString returns, null included, is handed
        /// straight back. Whether that result is stored in the slot depends on DecodeString,
        /// because this method writes nothing. Its second value, 16217, is the lowest in the whole
        /// run and marks where the tiled range begins.
        /// </summary>
        public static string GetString368() { return CachedStrings[368] ?? DecodeString(368, 16217, 4); }
        /// <summary>
        /// Shows the chaining rule: 368's second value 16217 plus its third value 4 gives 16221,
        /// which is exactly this accessor's second value. The same sum then gives 16221 + 24 =
        /// 16245 for the next accessor. If an entry is inserted, removed or given a different third
        /// value, every later second value must shift by the same amount to keep the intervals
        /// touching.
        /// </summary>
        public static string GetString369() { return CachedStrings[369] ?? DecodeString(369, 16221, 24); }
        /// <summary>
        /// Each accessor repeats its number three times: in its name, as the CachedStrings index,
        /// and as DecodeString's first argument. When a line is copied to make a new accessor, all
        /// three must be changed together. Otherwise the cache lookup and the fallback call would
        /// refer to different slots. Here 16245 + 10 = 16255 leads into 371.
        /// </summary>
        public static string GetString370() { return CachedStrings[370] ?? DecodeString(370, 16245, 10); }
        public static string GetString371() { return CachedStrings[371] ?? DecodeString(371, 16255, 4); }
        public static string GetString372() { return CachedStrings[372] ?? DecodeString(372, 16259, 20); }
        public static string GetString373() { return CachedStrings[373] ?? DecodeString(373, 16279, 12); }
        public static string GetString374() { return CachedStrings[374] ?? DecodeString(374, 16291, 6); }
        /// <summary>
        /// Third values do not follow the index in any pattern. 374 has 6, this one has 62, and 376
        /// has 11. Only the running sum ties the lines together: 16297 + 62 = 16359, which is 376's
        /// second value. Any edit has to recompute that sum rather than assume a fixed step.
        /// </summary>
        public static string GetString375() { return CachedStrings[375] ?? DecodeString(375, 16297, 62); }
        public static string GetString376() { return CachedStrings[376] ?? DecodeString(376, 16359, 11); }
        /// <summary>
        /// 377 has a third value of 63, close to 375's 62, but their second values are far apart,
        /// 16297 and 16370. Equal or near-equal third values never make two accessors collide.
        /// Every third value shown is at least 1, so second values strictly increase from line to
        /// line. 16370 + 63 = 16433 starts 378.
        /// </summary>
        public static string GetString377() { return CachedStrings[377] ?? DecodeString(377, 16370, 63); }
        public static string GetString378() { return CachedStrings[378] ?? DecodeString(378, 16433, 11); }
        public static string GetString379() { return CachedStrings[379] ?? DecodeString(379, 16444, 4); }
        public static string GetString380() { return CachedStrings[380] ?? DecodeString(380, 16448, 9); }
        public static string GetString381() { return CachedStrings[381] ?? DecodeString(381, 16457, 11); }
        /// <summary>
        /// Worked step inside a run of small values: 16468 + 14 = 16482 for 383, then 16482 + 8 =
        /// 16490 for 384. Small third values make the second values climb slowly, but the chaining
        /// rule is the same as for the large ones.
        /// </summary>
        public static string GetString382() { return CachedStrings[382] ?? DecodeString(382, 16468, 14); }
        public static string GetString383() { return CachedStrings[383] ?? DecodeString(383, 16482, 8); }
        public static string GetString384() { return CachedStrings[384] ?? DecodeString(384, 16490, 7); }
        public static string GetString385() { return CachedStrings[385] ?? DecodeString(385, 16497, 9); }
        public static string GetString386() { return CachedStrings[386] ?? DecodeString(386, 16506, 27); }
        public static string GetString387() { return CachedStrings[387] ?? DecodeString(387, 16533, 32); }
        public static string GetString388() { return CachedStrings[388] ?? DecodeString(388, 16565, 36); }
        public static string GetString389() { return CachedStrings[389] ?? DecodeString(389, 16601, 21); }
        /// <summary>
        /// Starts the longest stretch of large third values: 129, 115, 85, 131, 105, 107, 152 and
        /// 95 for 390 through 397. Their sum is 919, which matches the gap from this second value
        /// 16622 to 398's second value 17541. That confirms the stretch is tiled exactly, with
        /// nothing skipped between entries.
        /// </summary>
        public static string GetString390() { return CachedStrings[390] ?? DecodeString(390, 16622, 129); }
        public static string GetString391() { return CachedStrings[391] ?? DecodeString(391, 16751, 115); }
        public static string GetString392() { return CachedStrings[392] ?? DecodeString(392, 16866, 85); }
        /// <summary>
        /// 393 has a third value of 131, so its interval runs from 16951 to 17082. 17082 is 394's
        /// second value. Because every accessor's interval is pinned by its neighbours, changing
        /// this third value alone would leave 394 starting inside or beyond the end of this
        /// interval.
        /// </summary>
        public static string GetString393() { return CachedStrings[393] ?? DecodeString(393, 16951, 131); }
        public static string GetString394() { return CachedStrings[394] ?? DecodeString(394, 17082, 105); }
        public static string GetString395() { return CachedStrings[395] ?? DecodeString(395, 17187, 107); }
        /// <summary>
        /// 396 has the largest third value in the file, 152, covering 17294 to 17446. Third values
        /// here range from 1 up to this 152. Code that sizes anything from the third value should
        /// allow for at least that spread.
        /// </summary>
        public static string GetString396() { return CachedStrings[396] ?? DecodeString(396, 17294, 152); }
        public static string GetString397() { return CachedStrings[397] ?? DecodeString(397, 17446, 95); }
        /// <summary>
        /// Third values drop back to small numbers after the large stretch. 398 starts at 17541,
        /// the end of 397's 17446 + 95, and takes 20. 17541 + 20 = 17561 is 399's second value.
        /// </summary>
        public static string GetString398() { return CachedStrings[398] ?? DecodeString(398, 17541, 20); }
        public static string GetString399() { return CachedStrings[399] ?? DecodeString(399, 17561, 7); }
        public static string GetString400() { return CachedStrings[400] ?? DecodeString(400, 17568, 19); }
        public static string GetString401() { return CachedStrings[401] ?? DecodeString(401, 17587, 7); }
        public static string GetString402() { return CachedStrings[402] ?? DecodeString(402, 17594, 25); }
        public static string GetString403() { return CachedStrings[403] ?? DecodeString(403, 17619, 26); }
        public static string GetString404() { return CachedStrings[404] ?? DecodeString(404, 17645, 20); }
        public static string GetString405() { return CachedStrings[405] ?? DecodeString(405, 17665, 27); }
        public static string GetString406() { return CachedStrings[406] ?? DecodeString(406, 17692, 21); }
        public static string GetString407() { return CachedStrings[407] ?? DecodeString(407, 17713, 20); }
        /// <summary>
        /// 17733 + 16 = 17749 for 409. From there 409 takes 34, so 17749 + 34 = 17783 for 410.
        /// Lines with short and medium third values alternate freely, and only the running total
        /// decides each second value.
        /// </summary>
        public static string GetString408() { return CachedStrings[408] ?? DecodeString(408, 17733, 16); }
        public static string GetString409() { return CachedStrings[409] ?? DecodeString(409, 17749, 34); }
        public static string GetString410() { return CachedStrings[410] ?? DecodeString(410, 17783, 21); }
        public static string GetString411() { return CachedStrings[411] ?? DecodeString(411, 17804, 43); }
        public static string GetString412() { return CachedStrings[412] ?? DecodeString(412, 17847, 15); }
        public static string GetString413() { return CachedStrings[413] ?? DecodeString(413, 17862, 10); }
        /// <summary>
        /// 414 has a third value of 2, so its interval is just 17872 to 17874. The very next
        /// accessor starts at 17874. Short intervals follow the same rule and are not padded or
        /// aligned to any boundary.
        /// </summary>
        public static string GetString414() { return CachedStrings[414] ?? DecodeString(414, 17872, 2); }
        public static string GetString415() { return CachedStrings[415] ?? DecodeString(415, 17874, 23); }
        /// <summary>
        /// 416 has the second-largest third value, 136. 17897 + 136 = 18033, which is where 417
        /// begins. Together with 396 it shows that large entries appear in more than one region,
        /// not only in the stretch starting at 390.
        /// </summary>
        public static string GetString416() { return CachedStrings[416] ?? DecodeString(416, 17897, 136); }
        public static string GetString417() { return CachedStrings[417] ?? DecodeString(417, 18033, 27); }
        public static string GetString418() { return CachedStrings[418] ?? DecodeString(418, 18060, 21); }
        public static string GetString419() { return CachedStrings[419] ?? DecodeString(419, 18081, 19); }
        /// <summary>
        /// 420 takes 54 from 18100, ending at 18154 where 421 starts. Worked chain around it: 419
        /// starts at 18081 and takes 19, giving 18100. 421 then takes 14 and ends at 18168.
        /// </summary>
        public static string GetString420() { return CachedStrings[420] ?? DecodeString(420, 18100, 54); }
        public static string GetString421() { return CachedStrings[421] ?? DecodeString(421, 18154, 14); }
        public static string GetString422() { return CachedStrings[422] ?? DecodeString(422, 18168, 37); }
        public static string GetString423() { return CachedStrings[423] ?? DecodeString(423, 18205, 23); }
        /// <summary>
        /// 424 and 425 both have a third value of 22, yet their second values are 18228 and 18250.
        /// The 22-unit difference is exactly 424's own third value. Matching third values on
        /// neighbours are normal and do not mean the lines are duplicates.
        /// </summary>
        public static string GetString424() { return CachedStrings[424] ?? DecodeString(424, 18228, 22); }
        public static string GetString425() { return CachedStrings[425] ?? DecodeString(425, 18250, 22); }
        public static string GetString426() { return CachedStrings[426] ?? DecodeString(426, 18272, 24); }
        /// <summary>
        /// 427 and 428 share a third value of 25 as well. 18296 + 25 = 18321 and 18321 + 25 = 18346
        /// give the next two second values, which is the chaining rule applied twice in a row.
        /// </summary>
        public static string GetString427() { return CachedStrings[427] ?? DecodeString(427, 18296, 25); }
        public static string GetString428() { return CachedStrings[428] ?? DecodeString(428, 18321, 25); }
        public static string GetString429() { return CachedStrings[429] ?? DecodeString(429, 18346, 23); }
        public static string GetString430() { return CachedStrings[430] ?? DecodeString(430, 18369, 22); }
        public static string GetString431() { return CachedStrings[431] ?? DecodeString(431, 18391, 23); }
        public static string GetString432() { return CachedStrings[432] ?? DecodeString(432, 18414, 30); }
        public static string GetString433() { return CachedStrings[433] ?? DecodeString(433, 18444, 24); }
        /// <summary>
        /// 434 has a third value of 3, covering 18468 to 18471. 435 starts at 18471 with 11, giving
        /// 18482. There are no spare units between these intervals, so any growth in one entry must
        /// push all later entries along.
        /// </summary>
        public static string GetString434() { return CachedStrings[434] ?? DecodeString(434, 18468, 3); }
        public static string GetString435() { return CachedStrings[435] ?? DecodeString(435, 18471, 11); }
        public static string GetString436() { return CachedStrings[436] ?? DecodeString(436, 18482, 13); }
        public static string GetString437() { return CachedStrings[437] ?? DecodeString(437, 18495, 16); }
        public static string GetString438() { return CachedStrings[438] ?? DecodeString(438, 18511, 2); }
        /// <summary>
        /// Two consecutive large entries, 53 and 57: 18513 + 53 = 18566 for 440, then 18566 + 57 =
        /// 18623 for 441. Large and small entries mix throughout, so no region of the range is
        /// reserved for one size.
        /// </summary>
        public static string GetString439() { return CachedStrings[439] ?? DecodeString(439, 18513, 53); }
        public static string GetString440() { return CachedStrings[440] ?? DecodeString(440, 18566, 57); }
        public static string GetString441() { return CachedStrings[441] ?? DecodeString(441, 18623, 10); }
        public static string GetString442() { return CachedStrings[442] ?? DecodeString(442, 18633, 50); }
        /// <summary>
        /// 443 is the first accessor here with a third value of 1, at 18683. The next second value
        /// is therefore just one higher, 18684. The smallest third value in the file is 1; none is
        /// 0, which is why no two accessors share a second value.
        /// </summary>
        public static string GetString443() { return CachedStrings[443] ?? DecodeString(443, 18683, 1); }
        public static string GetString444() { return CachedStrings[444] ?? DecodeString(444, 18684, 12); }
        /// <summary>
        /// 445 and 446 both take 1, at 18696 and 18697. 447 therefore starts at 18698. Two
        /// single-unit entries side by side still keep distinct second values that rise by exactly
        /// one each.
        /// </summary>
        public static string GetString445() { return CachedStrings[445] ?? DecodeString(445, 18696, 1); }
        public static string GetString446() { return CachedStrings[446] ?? DecodeString(446, 18697, 1); }
        /// <summary>
        /// 447 takes 82 from 18698, ending at 18780, which is 448's second value. Its neighbours
        /// take 1 and 13, so a single long entry sits between short ones without disturbing the
        /// chain.
        /// </summary>
        public static string GetString447() { return CachedStrings[447] ?? DecodeString(447, 18698, 82); }
        public static string GetString448() { return CachedStrings[448] ?? DecodeString(448, 18780, 13); }
        public static string GetString449() { return CachedStrings[449] ?? DecodeString(449, 18793, 4); }
        public static string GetString450() { return CachedStrings[450] ?? DecodeString(450, 18797, 4); }
        public static string GetString451() { return CachedStrings[451] ?? DecodeString(451, 18801, 42); }
        public static string GetString452() { return CachedStrings[452] ?? DecodeString(452, 18843, 6); }
        public static string GetString453() { return CachedStrings[453] ?? DecodeString(453, 18849, 9); }
        public static string GetString454() { return CachedStrings[454] ?? DecodeString(454, 18858, 10); }
        public static string GetString455() { return CachedStrings[455] ?? DecodeString(455, 18868, 8); }
        public static string GetString456() { return CachedStrings[456] ?? DecodeString(456, 18876, 8); }
        public static string GetString457() { return CachedStrings[457] ?? DecodeString(457, 18884, 2); }
        public static string GetString458() { return CachedStrings[458] ?? DecodeString(458, 18886, 17); }
        public static string GetString459() { return CachedStrings[459] ?? DecodeString(459, 18903, 16); }
        public static string GetString460() { return CachedStrings[460] ?? DecodeString(460, 18919, 18); }
        public static string GetString461() { return CachedStrings[461] ?? DecodeString(461, 18937, 32); }
        /// <summary>
        /// 18969 + 26 = 18995 for 463, and 18995 + 27 = 19022 for 464. The run from 459 to 470 has
        /// third values mostly between 11 and 36, climbing the second value by roughly that much
        /// each line.
        /// </summary>
        public static string GetString462() { return CachedStrings[462] ?? DecodeString(462, 18969, 26); }
        public static string GetString463() { return CachedStrings[463] ?? DecodeString(463, 18995, 27); }
        public static string GetString464() { return CachedStrings[464] ?? DecodeString(464, 19022, 22); }
        public static string GetString465() { return CachedStrings[465] ?? DecodeString(465, 19044, 35); }
        public static string GetString466() { return CachedStrings[466] ?? DecodeString(466, 19079, 36); }
        public static string GetString467() { return CachedStrings[467] ?? DecodeString(467, 19115, 30); }
        public static string GetString468() { return CachedStrings[468] ?? DecodeString(468, 19145, 11); }
        public static string GetString469() { return CachedStrings[469] ?? DecodeString(469, 19156, 24); }
        public static string GetString470() { return CachedStrings[470] ?? DecodeString(470, 19180, 32); }
        public static string GetString471() { return CachedStrings[471] ?? DecodeString(471, 19212, 6); }
        public static string GetString472() { return CachedStrings[472] ?? DecodeString(472, 19218, 12); }
        public static string GetString473() { return CachedStrings[473] ?? DecodeString(473, 19230, 3); }
        /// <summary>
        /// 474 takes 48 from 19233 up to 19281, which is where 475 begins with a third value of 2.
        /// 19281 + 2 = 19283 is 476's second value.
        /// </summary>
        public static string GetString474() { return CachedStrings[474] ?? DecodeString(474, 19233, 48); }
        public static string GetString475() { return CachedStrings[475] ?? DecodeString(475, 19281, 2); }
        public static string GetString476() { return CachedStrings[476] ?? DecodeString(476, 19283, 21); }
        public static string GetString477() { return CachedStrings[477] ?? DecodeString(477, 19304, 31); }
        public static string GetString478() { return CachedStrings[478] ?? DecodeString(478, 19335, 16); }
        public static string GetString479() { return CachedStrings[479] ?? DecodeString(479, 19351, 7); }
        /// <summary>
        /// 480 has a third value of 1 at 19358, so 481 starts at 19359. Single-unit entries appear
        /// at scattered points, at 443, 445, 446, 480, 519, 554 through 559, 561 and 646.
        /// </summary>
        public static string GetString480() { return CachedStrings[480] ?? DecodeString(480, 19358, 1); }
        public static string GetString481() { return CachedStrings[481] ?? DecodeString(481, 19359, 19); }
        public static string GetString482() { return CachedStrings[482] ?? DecodeString(482, 19378, 11); }
        public static string GetString483() { return CachedStrings[483] ?? DecodeString(483, 19389, 2); }
        public static string GetString484() { return CachedStrings[484] ?? DecodeString(484, 19391, 19); }
        public static string GetString485() { return CachedStrings[485] ?? DecodeString(485, 19410, 26); }
        public static string GetString486() { return CachedStrings[486] ?? DecodeString(486, 19436, 23); }
        public static string GetString487() { return CachedStrings[487] ?? DecodeString(487, 19459, 3); }
        public static string GetString488() { return CachedStrings[488] ?? DecodeString(488, 19462, 22); }
        public static string GetString489() { return CachedStrings[489] ?? DecodeString(489, 19484, 14); }
        public static string GetString490() { return CachedStrings[490] ?? DecodeString(490, 19498, 17); }
        public static string GetString491() { return CachedStrings[491] ?? DecodeString(491, 19515, 13); }
        public static string GetString492() { return CachedStrings[492] ?? DecodeString(492, 19528, 18); }
        public static string GetString493() { return CachedStrings[493] ?? DecodeString(493, 19546, 22); }
        public static string GetString494() { return CachedStrings[494] ?? DecodeString(494, 19568, 12); }
        public static string GetString495() { return CachedStrings[495] ?? DecodeString(495, 19580, 15); }
        public static string GetString496() { return CachedStrings[496] ?? DecodeString(496, 19595, 13); }
        public static string GetString497() { return CachedStrings[497] ?? DecodeString(497, 19608, 29); }
        public static string GetString498() { return CachedStrings[498] ?? DecodeString(498, 19637, 23); }
        public static string GetString499() { return CachedStrings[499] ?? DecodeString(499, 19660, 22); }
        /// <summary>
        /// Reaching 500 at 19682: the 132 accessors from 368 to 499 cover 19682 − 16217 = 3465
        /// units in total. Because the intervals touch, that total equals the sum of those 132
        /// third values. This entry then adds 16 and ends at 19698.
        /// </summary>
        public static string GetString500() { return CachedStrings[500] ?? DecodeString(500, 19682, 16); }
        public static string GetString501() { return CachedStrings[501] ?? DecodeString(501, 19698, 26); }
        public static string GetString502() { return CachedStrings[502] ?? DecodeString(502, 19724, 20); }
        public static string GetString503() { return CachedStrings[503] ?? DecodeString(503, 19744, 21); }
        public static string GetString504() { return CachedStrings[504] ?? DecodeString(504, 19765, 12); }
        public static string GetString505() { return CachedStrings[505] ?? DecodeString(505, 19777, 9); }
        public static string GetString506() { return CachedStrings[506] ?? DecodeString(506, 19786, 12); }
        public static string GetString507() { return CachedStrings[507] ?? DecodeString(507, 19798, 9); }
        public static string GetString508() { return CachedStrings[508] ?? DecodeString(508, 19807, 39); }
        public static string GetString509() { return CachedStrings[509] ?? DecodeString(509, 19846, 16); }
        public static string GetString510() { return CachedStrings[510] ?? DecodeString(510, 19862, 21); }
        public static string GetString511() { return CachedStrings[511] ?? DecodeString(511, 19883, 29); }
        public static string GetString512() { return CachedStrings[512] ?? DecodeString(512, 19912, 12); }
        public static string GetString513() { return CachedStrings[513] ?? DecodeString(513, 19924, 17); }
        public static string GetString514() { return CachedStrings[514] ?? DecodeString(514, 19941, 26); }
        public static string GetString515() { return CachedStrings[515] ?? DecodeString(515, 19967, 10); }
        public static string GetString516() { return CachedStrings[516] ?? DecodeString(516, 19977, 30); }
        public static string GetString517() { return CachedStrings[517] ?? DecodeString(517, 20007, 19); }
        public static string GetString518() { return CachedStrings[518] ?? DecodeString(518, 20026, 24); }
        /// <summary>
        /// 519 takes 1 at 20050, and 520 follows at 20051 with 7, ending at 20058. Runs of tiny
        /// entries like this still require every later second value to be exact.
        /// </summary>
        public static string GetString519() { return CachedStrings[519] ?? DecodeString(519, 20050, 1); }
        public static string GetString520() { return CachedStrings[520] ?? DecodeString(520, 20051, 7); }
        public static string GetString521() { return CachedStrings[521] ?? DecodeString(521, 20058, 5); }
        public static string GetString522() { return CachedStrings[522] ?? DecodeString(522, 20063, 11); }
        public static string GetString523() { return CachedStrings[523] ?? DecodeString(523, 20074, 12); }
        public static string GetString524() { return CachedStrings[524] ?? DecodeString(524, 20086, 11); }
        public static string GetString525() { return CachedStrings[525] ?? DecodeString(525, 20097, 13); }
        public static string GetString526() { return CachedStrings[526] ?? DecodeString(526, 20110, 11); }
        public static string GetString527() { return CachedStrings[527] ?? DecodeString(527, 20121, 24); }
        public static string GetString528() { return CachedStrings[528] ?? DecodeString(528, 20145, 15); }
        public static string GetString529() { return CachedStrings[529] ?? DecodeString(529, 20160, 10); }
        public static string GetString530() { return CachedStrings[530] ?? DecodeString(530, 20170, 6); }
        public static string GetString531() { return CachedStrings[531] ?? DecodeString(531, 20176, 4); }
        public static string GetString532() { return CachedStrings[532] ?? DecodeString(532, 20180, 12); }
        public static string GetString533() { return CachedStrings[533] ?? DecodeString(533, 20192, 9); }
        public static string GetString534() { return CachedStrings[534] ?? DecodeString(534, 20201, 22); }
        public static string GetString535() { return CachedStrings[535] ?? DecodeString(535, 20223, 13); }
        public static string GetString536() { return CachedStrings[536] ?? DecodeString(536, 20236, 8); }
        public static string GetString537() { return CachedStrings[537] ?? DecodeString(537, 20244, 18); }
        public static string GetString538() { return CachedStrings[538] ?? DecodeString(538, 20262, 14); }
        /// <summary>
        /// 539 and 540 each take 2, at 20276 and 20278. 541 therefore starts at 20280. Each step of
        /// 2 is the previous accessor's own third value, not a fixed stride.
        /// </summary>
        public static string GetString539() { return CachedStrings[539] ?? DecodeString(539, 20276, 2); }
        public static string GetString540() { return CachedStrings[540] ?? DecodeString(540, 20278, 2); }
        public static string GetString541() { return CachedStrings[541] ?? DecodeString(541, 20280, 7); }
        public static string GetString542() { return CachedStrings[542] ?? DecodeString(542, 20287, 11); }
        public static string GetString543() { return CachedStrings[543] ?? DecodeString(543, 20298, 24); }
        public static string GetString544() { return CachedStrings[544] ?? DecodeString(544, 20322, 11); }
        public static string GetString545() { return CachedStrings[545] ?? DecodeString(545, 20333, 13); }
        public static string GetString546() { return CachedStrings[546] ?? DecodeString(546, 20346, 7); }
        public static string GetString547() { return CachedStrings[547] ?? DecodeString(547, 20353, 13); }
        public static string GetString548() { return CachedStrings[548] ?? DecodeString(548, 20366, 7); }
        public static string GetString549() { return CachedStrings[549] ?? DecodeString(549, 20373, 12); }
        public static string GetString550() { return CachedStrings[550] ?? DecodeString(550, 20385, 6); }
        public static string GetString551() { return CachedStrings[551] ?? DecodeString(551, 20391, 17); }
        public static string GetString552() { return CachedStrings[552] ?? DecodeString(552, 20408, 21); }
        public static string GetString553() { return CachedStrings[553] ?? DecodeString(553, 20429, 16); }
        /// <summary>
        /// 554 through 559 form the longest run of third values equal to 1. Their second values are
        /// 20445, 20446, 20447, 20448, 20449 and 20450. 560 begins at 20451, immediately after
        /// 559's single unit.
        /// </summary>
        public static string GetString554() { return CachedStrings[554] ?? DecodeString(554, 20445, 1); }
        public static string GetString555() { return CachedStrings[555] ?? DecodeString(555, 20446, 1); }
        public static string GetString556() { return CachedStrings[556] ?? DecodeString(556, 20447, 1); }
        public static string GetString557() { return CachedStrings[557] ?? DecodeString(557, 20448, 1); }
        public static string GetString558() { return CachedStrings[558] ?? DecodeString(558, 20449, 1); }
        public static string GetString559() { return CachedStrings[559] ?? DecodeString(559, 20450, 1); }
        /// <summary>
        /// 560 breaks the run of 1s with a third value of 2, covering 20451 to 20453. 561 takes 1
        /// at 20453, then 562 and 563 take 3 each at 20454 and 20457. 564 therefore starts at
        /// 20460.
        /// </summary>
        public static string GetString560() { return CachedStrings[560] ?? DecodeString(560, 20451, 2); }
        public static string GetString561() { return CachedStrings[561] ?? DecodeString(561, 20453, 1); }
        public static string GetString562() { return CachedStrings[562] ?? DecodeString(562, 20454, 3); }
        public static string GetString563() { return CachedStrings[563] ?? DecodeString(563, 20457, 3); }
        public static string GetString564() { return CachedStrings[564] ?? DecodeString(564, 20460, 16); }
        public static string GetString565() { return CachedStrings[565] ?? DecodeString(565, 20476, 17); }
        public static string GetString566() { return CachedStrings[566] ?? DecodeString(566, 20493, 27); }
        public static string GetString567() { return CachedStrings[567] ?? DecodeString(567, 20520, 39); }
        /// <summary>
        /// Middle of three larger entries: 567 takes 39 from 20520, this one 35 from 20559, and 569
        /// takes 42 from 20594. 569 ends at 20636, 570's second value. That is 20520 + 39 + 35 +
        /// 42.
        /// </summary>
        public static string GetString568() { return CachedStrings[568] ?? DecodeString(568, 20559, 35); }
        public static string GetString569() { return CachedStrings[569] ?? DecodeString(569, 20594, 42); }
        public static string GetString570() { return CachedStrings[570] ?? DecodeString(570, 20636, 23); }
        public static string GetString571() { return CachedStrings[571] ?? DecodeString(571, 20659, 23); }
        public static string GetString572() { return CachedStrings[572] ?? DecodeString(572, 20682, 24); }
        public static string GetString573() { return CachedStrings[573] ?? DecodeString(573, 20706, 21); }
        public static string GetString574() { return CachedStrings[574] ?? DecodeString(574, 20727, 19); }
        public static string GetString575() { return CachedStrings[575] ?? DecodeString(575, 20746, 40); }
        public static string GetString576() { return CachedStrings[576] ?? DecodeString(576, 20786, 17); }
        public static string GetString577() { return CachedStrings[577] ?? DecodeString(577, 20803, 26); }
        public static string GetString578() { return CachedStrings[578] ?? DecodeString(578, 20829, 23); }
        public static string GetString579() { return CachedStrings[579] ?? DecodeString(579, 20852, 2); }
        public static string GetString580() { return CachedStrings[580] ?? DecodeString(580, 20854, 10); }
        public static string GetString581() { return CachedStrings[581] ?? DecodeString(581, 20864, 23); }
        public static string GetString582() { return CachedStrings[582] ?? DecodeString(582, 20887, 11); }
        public static string GetString583() { return CachedStrings[583] ?? DecodeString(583, 20898, 42); }
        /// <summary>
        /// 584 takes 60 from 20940 and ends exactly at 21000. That happens to be a round number,
        /// but it follows from the chain like any other second value and carries no separate
        /// meaning here.
        /// </summary>
        public static string GetString584() { return CachedStrings[584] ?? DecodeString(584, 20940, 60); }
        /// <summary>
        /// 585 starts at 21000 with 2, and 586 follows at 21002 with 3. 587 therefore begins at
        /// 21005, where it takes 45 and reaches 21050.
        /// </summary>
        public static string GetString585() { return CachedStrings[585] ?? DecodeString(585, 21000, 2); }
        public static string GetString586() { return CachedStrings[586] ?? DecodeString(586, 21002, 3); }
        public static string GetString587() { return CachedStrings[587] ?? DecodeString(587, 21005, 45); }
        public static string GetString588() { return CachedStrings[588] ?? DecodeString(588, 21050, 15); }
        public static string GetString589() { return CachedStrings[589] ?? DecodeString(589, 21065, 29); }
        public static string GetString590() { return CachedStrings[590] ?? DecodeString(590, 21094, 6); }
        /// <summary>
        /// 591 takes 79 from 21100, ending at 21179. 592 starts there and takes 40, reaching 21219.
        /// These are the last two entries here with a third value above 60.
        /// </summary>
        public static string GetString591() { return CachedStrings[591] ?? DecodeString(591, 21100, 79); }
        public static string GetString592() { return CachedStrings[592] ?? DecodeString(592, 21179, 40); }
        /// <summary>
        /// 593 to 596 take 3, 2, 3 and 4 starting at 21219. The second values are 21219, 21222,
        /// 21224 and 21227. 597 therefore starts at 21231, which is 21219 + 12.
        /// </summary>
        public static string GetString593() { return CachedStrings[593] ?? DecodeString(593, 21219, 3); }
        public static string GetString594() { return CachedStrings[594] ?? DecodeString(594, 21222, 2); }
        public static string GetString595() { return CachedStrings[595] ?? DecodeString(595, 21224, 3); }
        public static string GetString596() { return CachedStrings[596] ?? DecodeString(596, 21227, 4); }
        public static string GetString597() { return CachedStrings[597] ?? DecodeString(597, 21231, 16); }
        public static string GetString598() { return CachedStrings[598] ?? DecodeString(598, 21247, 24); }
        public static string GetString599() { return CachedStrings[599] ?? DecodeString(599, 21271, 23); }
        public static string GetString600() { return CachedStrings[600] ?? DecodeString(600, 21294, 19); }
        public static string GetString601() { return CachedStrings[601] ?? DecodeString(601, 21313, 18); }
        public static string GetString602() { return CachedStrings[602] ?? DecodeString(602, 21331, 17); }
        public static string GetString603() { return CachedStrings[603] ?? DecodeString(603, 21348, 26); }
        public static string GetString604() { return CachedStrings[604] ?? DecodeString(604, 21374, 5); }
        public static string GetString605() { return CachedStrings[605] ?? DecodeString(605, 21379, 4); }
        public static string GetString606() { return CachedStrings[606] ?? DecodeString(606, 21383, 5); }
        public static string GetString607() { return CachedStrings[607] ?? DecodeString(607, 21388, 19); }
        public static string GetString608() { return CachedStrings[608] ?? DecodeString(608, 21407, 23); }
        public static string GetString609() { return CachedStrings[609] ?? DecodeString(609, 21430, 20); }
        public static string GetString610() { return CachedStrings[610] ?? DecodeString(610, 21450, 7); }
        public static string GetString611() { return CachedStrings[611] ?? DecodeString(611, 21457, 8); }
        /// <summary>
        /// From 606 to 645 the third values stay between 5 and 23. Second values therefore rise
        /// steadily, from 21383 to 21946. Here 21465 + 11 = 21476 for 613.
        /// </summary>
        public static string GetString612() { return CachedStrings[612] ?? DecodeString(612, 21465, 11); }
        public static string GetString613() { return CachedStrings[613] ?? DecodeString(613, 21476, 15); }
        public static string GetString614() { return CachedStrings[614] ?? DecodeString(614, 21491, 14); }
        public static string GetString615() { return CachedStrings[615] ?? DecodeString(615, 21505, 9); }
        public static string GetString616() { return CachedStrings[616] ?? DecodeString(616, 21514, 11); }
        public static string GetString617() { return CachedStrings[617] ?? DecodeString(617, 21525, 5); }
        public static string GetString618() { return CachedStrings[618] ?? DecodeString(618, 21530, 11); }
        public static string GetString619() { return CachedStrings[619] ?? DecodeString(619, 21541, 10); }
        public static string GetString620() { return CachedStrings[620] ?? DecodeString(620, 21551, 11); }
        public static string GetString621() { return CachedStrings[621] ?? DecodeString(621, 21562, 14); }
        public static string GetString622() { return CachedStrings[622] ?? DecodeString(622, 21576, 18); }
        public static string GetString623() { return CachedStrings[623] ?? DecodeString(623, 21594, 17); }
        public static string GetString624() { return CachedStrings[624] ?? DecodeString(624, 21611, 12); }
        public static string GetString625() { return CachedStrings[625] ?? DecodeString(625, 21623, 14); }
        public static string GetString626() { return CachedStrings[626] ?? DecodeString(626, 21637, 15); }
        public static string GetString627() { return CachedStrings[627] ?? DecodeString(627, 21652, 19); }
        public static string GetString628() { return CachedStrings[628] ?? DecodeString(628, 21671, 19); }
        public static string GetString629() { return CachedStrings[629] ?? DecodeString(629, 21690, 18); }
        public static string GetString630() { return CachedStrings[630] ?? DecodeString(630, 21708, 15); }
        public static string GetString631() { return CachedStrings[631] ?? DecodeString(631, 21723, 15); }
        public static string GetString632() { return CachedStrings[632] ?? DecodeString(632, 21738, 9); }
        public static string GetString633() { return CachedStrings[633] ?? DecodeString(633, 21747, 9); }
        public static string GetString634() { return CachedStrings[634] ?? DecodeString(634, 21756, 10); }
        public static string GetString635() { return CachedStrings[635] ?? DecodeString(635, 21766, 18); }
        public static string GetString636() { return CachedStrings[636] ?? DecodeString(636, 21784, 14); }
        public static string GetString637() { return CachedStrings[637] ?? DecodeString(637, 21798, 18); }
        public static string GetString638() { return CachedStrings[638] ?? DecodeString(638, 21816, 17); }
        public static string GetString639() { return CachedStrings[639] ?? DecodeString(639, 21833, 12); }
        public static string GetString640() { return CachedStrings[640] ?? DecodeString(640, 21845, 22); }
        public static string GetString641() { return CachedStrings[641] ?? DecodeString(641, 21867, 22); }
        public static string GetString642() { return CachedStrings[642] ?? DecodeString(642, 21889, 21); }
        public static string GetString643() { return CachedStrings[643] ?? DecodeString(643, 21910, 18); }
        public static string GetString644() { return CachedStrings[644] ?? DecodeString(644, 21928, 18); }
        public static string GetString645() { return CachedStrings[645] ?? DecodeString(645, 21946, 12); }
        /// <summary>
        /// 646 takes 1 at 21958 and 647 takes 2 at 21959. 648 therefore starts at 21961. 645's
        /// second value 21946 plus its 12 gives this 21958.
        /// </summary>
        public static string GetString646() { return CachedStrings[646] ?? DecodeString(646, 21958, 1); }
        public static string GetString647() { return CachedStrings[647] ?? DecodeString(647, 21959, 2); }
        public static string GetString648() { return CachedStrings[648] ?? DecodeString(648, 21961, 15); }
        public static string GetString649() { return CachedStrings[649] ?? DecodeString(649, 21976, 19); }
        public static string GetString650() { return CachedStrings[650] ?? DecodeString(650, 21995, 6); }
        public static string GetString651() { return CachedStrings[651] ?? DecodeString(651, 22001, 21); }
        public static string GetString652() { return CachedStrings[652] ?? DecodeString(652, 22022, 6); }
        public static string GetString653() { return CachedStrings[653] ?? DecodeString(653, 22028, 8); }
        public static string GetString654() { return CachedStrings[654] ?? DecodeString(654, 22036, 4); }
        public static string GetString655() { return CachedStrings[655] ?? DecodeString(655, 22040, 6); }
        public static string GetString656() { return CachedStrings[656] ?? DecodeString(656, 22046, 7); }
        public static string GetString657() { return CachedStrings[657] ?? DecodeString(657, 22053, 12); }
        public static string GetString658() { return CachedStrings[658] ?? DecodeString(658, 22065, 7); }
        public static string GetString659() { return CachedStrings[659] ?? DecodeString(659, 22072, 7); }
        public static string GetString660() { return CachedStrings[660] ?? DecodeString(660, 22079, 4); }
        public static string GetString661() { return CachedStrings[661] ?? DecodeString(661, 22083, 12); }
        /// <summary>
        /// 662 takes 4 at 22095, and 663 starts at 22099 with 18. Entries 650 to 667 are mostly
        /// between 4 and 12, so second values climb by small steps here.
        /// </summary>
        public static string GetString662() { return CachedStrings[662] ?? DecodeString(662, 22095, 4); }
        public static string GetString663() { return CachedStrings[663] ?? DecodeString(663, 22099, 18); }
        public static string GetString664() { return CachedStrings[664] ?? DecodeString(664, 22117, 16); }
        public static string GetString665() { return CachedStrings[665] ?? DecodeString(665, 22133, 8); }
        public static string GetString666() { return CachedStrings[666] ?? DecodeString(666, 22141, 8); }
        public static string GetString667() { return CachedStrings[667] ?? DecodeString(667, 22149, 5); }
        public static string GetString668() { return CachedStrings[668] ?? DecodeString(668, 22154, 19); }
        public static string GetString669() { return CachedStrings[669] ?? DecodeString(669, 22173, 12); }
        public static string GetString670() { return CachedStrings[670] ?? DecodeString(670, 22185, 13); }
        public static string GetString671() { return CachedStrings[671] ?? DecodeString(671, 22198, 16); }
        public static string GetString672() { return CachedStrings[672] ?? DecodeString(672, 22214, 27); }
        public static string GetString673() { return CachedStrings[673] ?? DecodeString(673, 22241, 13); }
        public static string GetString674() { return CachedStrings[674] ?? DecodeString(674, 22254, 14); }
        public static string GetString675() { return CachedStrings[675] ?? DecodeString(675, 22268, 17); }
        public static string GetString676() { return CachedStrings[676] ?? DecodeString(676, 22285, 14); }
        public static string GetString677() { return CachedStrings[677] ?? DecodeString(677, 22299, 32); }
        public static string GetString678() { return CachedStrings[678] ?? DecodeString(678, 22331, 28); }
        public static string GetString679() { return CachedStrings[679] ?? DecodeString(679, 22359, 23); }
        public static string GetString680() { return CachedStrings[680] ?? DecodeString(680, 22382, 4); }
        public static string GetString681() { return CachedStrings[681] ?? DecodeString(681, 22386, 28); }
        public static string GetString682() { return CachedStrings[682] ?? DecodeString(682, 22414, 19); }
        public static string GetString683() { return CachedStrings[683] ?? DecodeString(683, 22433, 26); }
        public static string GetString684() { return CachedStrings[684] ?? DecodeString(684, 22459, 19); }
        public static string GetString685() { return CachedStrings[685] ?? DecodeString(685, 22478, 15); }
        public static string GetString686() { return CachedStrings[686] ?? DecodeString(686, 22493, 41); }
        public static string GetString687() { return CachedStrings[687] ?? DecodeString(687, 22534, 4); }
        public static string GetString688() { return CachedStrings[688] ?? DecodeString(688, 22538, 16); }
        public static string GetString689() { return CachedStrings[689] ?? DecodeString(689, 22554, 21); }
        public static string GetString690() { return CachedStrings[690] ?? DecodeString(690, 22575, 27); }
        public static string GetString691() { return CachedStrings[691] ?? DecodeString(691, 22602, 25); }
        /// <summary>
        /// 692 takes 51 from 22627, ending at 22678. 693 then takes 21 and ends at 22699, where 694
        /// begins.
        /// </summary>
        public static string GetString692() { return CachedStrings[692] ?? DecodeString(692, 22627, 51); }
        public static string GetString693() { return CachedStrings[693] ?? DecodeString(693, 22678, 21); }
        /// <summary>
        /// 694 takes 52, one of the larger values near the end of the run. 22699 + 52 = 22751 for
        /// 695, then 22751 + 34 = 22785 for 696.
        /// </summary>
        public static string GetString694() { return CachedStrings[694] ?? DecodeString(694, 22699, 52); }
        public static string GetString695() { return CachedStrings[695] ?? DecodeString(695, 22751, 34); }
        public static string GetString696() { return CachedStrings[696] ?? DecodeString(696, 22785, 3); }
        public static string GetString697() { return CachedStrings[697] ?? DecodeString(697, 22788, 11); }
        public static string GetString698() { return CachedStrings[698] ?? DecodeString(698, 22799, 18); }
        public static string GetString699() { return CachedStrings[699] ?? DecodeString(699, 22817, 16); }
        public static string GetString700() { return CachedStrings[700] ?? DecodeString(700, 22833, 9); }
        public static string GetString701() { return CachedStrings[701] ?? DecodeString(701, 22842, 28); }
        /// <summary>
        /// 702 takes 3 at 22870 and 703 takes 2 at 22873. 704 starts at 22875, where its 36 carries
        /// it to 22911.
        /// </summary>
        public static string GetString702() { return CachedStrings[702] ?? DecodeString(702, 22870, 3); }
        public static string GetString703() { return CachedStrings[703] ?? DecodeString(703, 22873, 2); }
        public static string GetString704() { return CachedStrings[704] ?? DecodeString(704, 22875, 36); }
        public static string GetString705() { return CachedStrings[705] ?? DecodeString(705, 22911, 20); }
        public static string GetString706() { return CachedStrings[706] ?? DecodeString(706, 22931, 21); }
        public static string GetString707() { return CachedStrings[707] ?? DecodeString(707, 22952, 22); }
        public static string GetString708() { return CachedStrings[708] ?? DecodeString(708, 22974, 25); }
        public static string GetString709() { return CachedStrings[709] ?? DecodeString(709, 22999, 29); }
        public static string GetString710() { return CachedStrings[710] ?? DecodeString(710, 23028, 15); }
        public static string GetString711() { return CachedStrings[711] ?? DecodeString(711, 23043, 13); }
        public static string GetString712() { return CachedStrings[712] ?? DecodeString(712, 23056, 11); }
        public static string GetString713() { return CachedStrings[713] ?? DecodeString(713, 23067, 19); }
        public static string GetString714() { return CachedStrings[714] ?? DecodeString(714, 23086, 4); }
        public static string GetString715() { return CachedStrings[715] ?? DecodeString(715, 23090, 9); }
        public static string GetString716() { return CachedStrings[716] ?? DecodeString(716, 23099, 6); }
        /// <summary>
        /// 717 takes 3 at 23105, so 718 starts at 23108. 718 takes 16 and ends at 23124, where 719
        /// has a third value of 2.
        /// </summary>
        public static string GetString717() { return CachedStrings[717] ?? DecodeString(717, 23105, 3); }
        public static string GetString718() { return CachedStrings[718] ?? DecodeString(718, 23108, 16); }
        public static string GetString719() { return CachedStrings[719] ?? DecodeString(719, 23124, 2); }
        public static string GetString720() { return CachedStrings[720] ?? DecodeString(720, 23126, 14); }
        public static string GetString721() { return CachedStrings[721] ?? DecodeString(721, 23140, 18); }
        public static string GetString722() { return CachedStrings[722] ?? DecodeString(722, 23158, 8); }
        public static string GetString723() { return CachedStrings[723] ?? DecodeString(723, 23166, 10); }
        public static string GetString724() { return CachedStrings[724] ?? DecodeString(724, 23176, 19); }
        public static string GetString725() { return CachedStrings[725] ?? DecodeString(725, 23195, 20); }
        public static string GetString726() { return CachedStrings[726] ?? DecodeString(726, 23215, 9); }
        public static string GetString727() { return CachedStrings[727] ?? DecodeString(727, 23224, 11); }
        public static string GetString728() { return CachedStrings[728] ?? DecodeString(728, 23235, 7); }
        public static string GetString729() { return CachedStrings[729] ?? DecodeString(729, 23242, 5); }
        public static string GetString730() { return CachedStrings[730] ?? DecodeString(730, 23247, 8); }
        public static string GetString731() { return CachedStrings[731] ?? DecodeString(731, 23255, 6); }
        public static string GetString732() { return CachedStrings[732] ?? DecodeString(732, 23261, 6); }
        public static string GetString733() { return CachedStrings[733] ?? DecodeString(733, 23267, 10); }
        /// <summary>
        /// 734 takes 3 at 23277, covering up to 23280. 735 starts at 23280 and takes 15, ending at
        /// 23295, the last accessor's second value.
        /// </summary>
        public static string GetString734() { return CachedStrings[734] ?? DecodeString(734, 23277, 3); }
        public static string GetString735() { return CachedStrings[735] ?? DecodeString(735, 23280, 15); }
        /// <summary>
        /// The final accessor covers 23295 to 23295 + 28 = 23323, the top of the tiled range. All
        /// 369 accessors together cover 23323 − 16217 = 7106 units, which equals the sum of their
        /// third values. A new accessor appended after this one would need 23323 as its second
        /// value to keep the range unbroken.
        /// </summary>
        public static string GetString736() { return CachedStrings[736] ?? DecodeString(736, 23295, 28); }
    }
}
