/*
 * Each static getter returns the CachedStrings entry at its own number when that entry is
 * non-null, and otherwise returns what DecodeString produces for that number and two further
 * arguments. The numbers run without gaps from 2855 to 3025. Each getter's number serves both as
 * its cache index and as DecodeString's first argument. Across the whole run, every call's second
 * argument equals the previous call's second argument plus its third, so the calls form one
 * unbroken chain from 72527 to 76606.
 */
namespace Localization
{
	internal partial class StringTable
	{
		/// <summary>
		/// This is the first link of the chain: 72527 plus 89 gives 72616, the second argument of
		/// the next getter. To keep the chain unbroken, inserting or resizing an entry would shift
		/// every later second argument by the same difference.
		/// </summary>
		public static string GetString2855() { return CachedStrings[2855] ?? DecodeString(2855, 72527, 89); }
		public static string GetString2856() { return CachedStrings[2856] ?? DecodeString(2856, 72616, 21); }
		public static string GetString2857() { return CachedStrings[2857] ?? DecodeString(2857, 72637, 11); }
		public static string GetString2858() { return CachedStrings[2858] ?? DecodeString(2858, 72648, 33); }
		public static string GetString2859() { return CachedStrings[2859] ?? DecodeString(2859, 72681, 52); }
		public static string GetString2860() { return CachedStrings[2860] ?? DecodeString(2860, 72733, 20); }
		public static string GetString2861() { return CachedStrings[2861] ?? DecodeString(2861, 72753, 23); }
		public static string GetString2862() { return CachedStrings[2862] ?? DecodeString(2862, 72776, 7); }
		public static string GetString2863() { return CachedStrings[2863] ?? DecodeString(2863, 72783, 18); }
		public static string GetString2864() { return CachedStrings[2864] ?? DecodeString(2864, 72801, 24); }
		public static string GetString2865() { return CachedStrings[2865] ?? DecodeString(2865, 72825, 32); }
		public static string GetString2866() { return CachedStrings[2866] ?? DecodeString(2866, 72857, 28); }
		public static string GetString2867() { return CachedStrings[2867] ?? DecodeString(2867, 72885, 24); }
		public static string GetString2868() { return CachedStrings[2868] ?? DecodeString(2868, 72909, 16); }
		public static string GetString2869() { return CachedStrings[2869] ?? DecodeString(2869, 72925, 20); }
		public static string GetString2870() { return CachedStrings[2870] ?? DecodeString(2870, 72945, 26); }
		public static string GetString2871() { return CachedStrings[2871] ?? DecodeString(2871, 72971, 34); }
		public static string GetString2872() { return CachedStrings[2872] ?? DecodeString(2872, 73005, 30); }
		public static string GetString2873() { return CachedStrings[2873] ?? DecodeString(2873, 73035, 26); }
		public static string GetString2874() { return CachedStrings[2874] ?? DecodeString(2874, 73061, 18); }
		public static string GetString2875() { return CachedStrings[2875] ?? DecodeString(2875, 73079, 22); }
		public static string GetString2876() { return CachedStrings[2876] ?? DecodeString(2876, 73101, 30); }
		public static string GetString2877() { return CachedStrings[2877] ?? DecodeString(2877, 73131, 9); }
		public static string GetString2878() { return CachedStrings[2878] ?? DecodeString(2878, 73140, 11); }
		public static string GetString2879() { return CachedStrings[2879] ?? DecodeString(2879, 73151, 19); }
		public static string GetString2880() { return CachedStrings[2880] ?? DecodeString(2880, 73170, 24); }
		public static string GetString2881() { return CachedStrings[2881] ?? DecodeString(2881, 73194, 22); }
		public static string GetString2882() { return CachedStrings[2882] ?? DecodeString(2882, 73216, 21); }
		public static string GetString2883() { return CachedStrings[2883] ?? DecodeString(2883, 73237, 17); }
		public static string GetString2884() { return CachedStrings[2884] ?? DecodeString(2884, 73254, 7); }
		public static string GetString2885() { return CachedStrings[2885] ?? DecodeString(2885, 73261, 44); }
		public static string GetString2886() { return CachedStrings[2886] ?? DecodeString(2886, 73305, 9); }
		public static string GetString2887() { return CachedStrings[2887] ?? DecodeString(2887, 73314, 7); }
		public static string GetString2888() { return CachedStrings[2888] ?? DecodeString(2888, 73321, 5); }
		public static string GetString2889() { return CachedStrings[2889] ?? DecodeString(2889, 73326, 20); }
		public static string GetString2890() { return CachedStrings[2890] ?? DecodeString(2890, 73346, 10); }
		public static string GetString2891() { return CachedStrings[2891] ?? DecodeString(2891, 73356, 27); }
		public static string GetString2892() { return CachedStrings[2892] ?? DecodeString(2892, 73383, 18); }
		public static string GetString2893() { return CachedStrings[2893] ?? DecodeString(2893, 73401, 36); }
		public static string GetString2894() { return CachedStrings[2894] ?? DecodeString(2894, 73437, 16); }
		public static string GetString2895() { return CachedStrings[2895] ?? DecodeString(2895, 73453, 68); }
		public static string GetString2896() { return CachedStrings[2896] ?? DecodeString(2896, 73521, 24); }
		public static string GetString2897() { return CachedStrings[2897] ?? DecodeString(2897, 73545, 17); }
		public static string GetString2898() { return CachedStrings[2898] ?? DecodeString(2898, 73562, 44); }
		public static string GetString2899() { return CachedStrings[2899] ?? DecodeString(2899, 73606, 78); }
		public static string GetString2900() { return CachedStrings[2900] ?? DecodeString(2900, 73684, 20); }
		public static string GetString2901() { return CachedStrings[2901] ?? DecodeString(2901, 73704, 16); }
		public static string GetString2902() { return CachedStrings[2902] ?? DecodeString(2902, 73720, 54); }
		public static string GetString2903() { return CachedStrings[2903] ?? DecodeString(2903, 73774, 30); }
		/// <summary>
		/// This has the largest third argument in this run, 95; 73804 plus 95 gives 73899 for the
		/// next getter.
		/// </summary>
		public static string GetString2904() { return CachedStrings[2904] ?? DecodeString(2904, 73804, 95); }
		public static string GetString2905() { return CachedStrings[2905] ?? DecodeString(2905, 73899, 17); }
		public static string GetString2906() { return CachedStrings[2906] ?? DecodeString(2906, 73916, 14); }
		public static string GetString2907() { return CachedStrings[2907] ?? DecodeString(2907, 73930, 7); }
		public static string GetString2908() { return CachedStrings[2908] ?? DecodeString(2908, 73937, 20); }
		public static string GetString2909() { return CachedStrings[2909] ?? DecodeString(2909, 73957, 25); }
		public static string GetString2910() { return CachedStrings[2910] ?? DecodeString(2910, 73982, 30); }
		public static string GetString2911() { return CachedStrings[2911] ?? DecodeString(2911, 74012, 26); }
		public static string GetString2912() { return CachedStrings[2912] ?? DecodeString(2912, 74038, 10); }
		public static string GetString2913() { return CachedStrings[2913] ?? DecodeString(2913, 74048, 18); }
		public static string GetString2914() { return CachedStrings[2914] ?? DecodeString(2914, 74066, 20); }
		public static string GetString2915() { return CachedStrings[2915] ?? DecodeString(2915, 74086, 19); }
		public static string GetString2916() { return CachedStrings[2916] ?? DecodeString(2916, 74105, 18); }
		public static string GetString2917() { return CachedStrings[2917] ?? DecodeString(2917, 74123, 13); }
		public static string GetString2918() { return CachedStrings[2918] ?? DecodeString(2918, 74136, 17); }
		public static string GetString2919() { return CachedStrings[2919] ?? DecodeString(2919, 74153, 21); }
		public static string GetString2920() { return CachedStrings[2920] ?? DecodeString(2920, 74174, 17); }
		public static string GetString2921() { return CachedStrings[2921] ?? DecodeString(2921, 74191, 21); }
		public static string GetString2922() { return CachedStrings[2922] ?? DecodeString(2922, 74212, 34); }
		public static string GetString2923() { return CachedStrings[2923] ?? DecodeString(2923, 74246, 19); }
		public static string GetString2924() { return CachedStrings[2924] ?? DecodeString(2924, 74265, 18); }
		public static string GetString2925() { return CachedStrings[2925] ?? DecodeString(2925, 74283, 42); }
		public static string GetString2926() { return CachedStrings[2926] ?? DecodeString(2926, 74325, 44); }
		public static string GetString2927() { return CachedStrings[2927] ?? DecodeString(2927, 74369, 30); }
		public static string GetString2928() { return CachedStrings[2928] ?? DecodeString(2928, 74399, 25); }
		public static string GetString2929() { return CachedStrings[2929] ?? DecodeString(2929, 74424, 83); }
		public static string GetString2930() { return CachedStrings[2930] ?? DecodeString(2930, 74507, 79); }
		public static string GetString2931() { return CachedStrings[2931] ?? DecodeString(2931, 74586, 74); }
		public static string GetString2932() { return CachedStrings[2932] ?? DecodeString(2932, 74660, 21); }
		public static string GetString2933() { return CachedStrings[2933] ?? DecodeString(2933, 74681, 20); }
		public static string GetString2934() { return CachedStrings[2934] ?? DecodeString(2934, 74701, 19); }
		public static string GetString2935() { return CachedStrings[2935] ?? DecodeString(2935, 74720, 14); }
		public static string GetString2936() { return CachedStrings[2936] ?? DecodeString(2936, 74734, 22); }
		public static string GetString2937() { return CachedStrings[2937] ?? DecodeString(2937, 74756, 29); }
		public static string GetString2938() { return CachedStrings[2938] ?? DecodeString(2938, 74785, 14); }
		public static string GetString2939() { return CachedStrings[2939] ?? DecodeString(2939, 74799, 24); }
		public static string GetString2940() { return CachedStrings[2940] ?? DecodeString(2940, 74823, 15); }
		public static string GetString2941() { return CachedStrings[2941] ?? DecodeString(2941, 74838, 81); }
		public static string GetString2942() { return CachedStrings[2942] ?? DecodeString(2942, 74919, 16); }
		public static string GetString2943() { return CachedStrings[2943] ?? DecodeString(2943, 74935, 11); }
		public static string GetString2944() { return CachedStrings[2944] ?? DecodeString(2944, 74946, 21); }
		public static string GetString2945() { return CachedStrings[2945] ?? DecodeString(2945, 74967, 12); }
		public static string GetString2946() { return CachedStrings[2946] ?? DecodeString(2946, 74979, 18); }
		public static string GetString2947() { return CachedStrings[2947] ?? DecodeString(2947, 74997, 17); }
		public static string GetString2948() { return CachedStrings[2948] ?? DecodeString(2948, 75014, 23); }
		public static string GetString2949() { return CachedStrings[2949] ?? DecodeString(2949, 75037, 27); }
		public static string GetString2950() { return CachedStrings[2950] ?? DecodeString(2950, 75064, 75); }
		public static string GetString2951() { return CachedStrings[2951] ?? DecodeString(2951, 75139, 70); }
		public static string GetString2952() { return CachedStrings[2952] ?? DecodeString(2952, 75209, 10); }
		public static string GetString2953() { return CachedStrings[2953] ?? DecodeString(2953, 75219, 16); }
		/// <summary>
		/// FileItem returns this unchanged as its tooltip.
		/// </summary>
		public static string GetString2954() { return CachedStrings[2954] ?? DecodeString(2954, 75235, 12); }
		/// <summary>
		/// FileItem.DisplayPath passes this to string.Format with VolumeId as the only argument.
		/// Any placeholder index above 0 in this text would make that call throw FormatException.
		/// </summary>
		public static string GetString2955() { return CachedStrings[2955] ?? DecodeString(2955, 75247, 3); }
		/// <summary>
		/// This is ChildCopyItem's tooltip when IsFile is false.
		/// </summary>
		public static string GetString2956() { return CachedStrings[2956] ?? DecodeString(2956, 75250, 10); }
		/// <summary>
		/// This is ChildCopyItem's tooltip when IsFile is true.
		/// </summary>
		public static string GetString2957() { return CachedStrings[2957] ?? DecodeString(2957, 75260, 14); }
		/// <summary>
		/// ChildCopyItem writes IsFile under this key in BuildIdentity and reads it back in its
		/// constructor. If this text changes, the IsFile field in identities saved earlier no
		/// longer matches and is not read.
		/// </summary>
		public static string GetString2958() { return CachedStrings[2958] ?? DecodeString(2958, 75274, 9); }
		/// <summary>
		/// This is the key for SubPath in the same identity string. If it stops matching, SubPath
		/// keeps the empty string the constructor sets before parsing.
		/// </summary>
		public static string GetString2959() { return CachedStrings[2959] ?? DecodeString(2959, 75283, 12); }
		public static string GetString2960() { return CachedStrings[2960] ?? DecodeString(2960, 75295, 10); }
		public static string GetString2961() { return CachedStrings[2961] ?? DecodeString(2961, 75305, 14); }
		/// <summary>
		/// DriveItem returns this unchanged as its tooltip.
		/// </summary>
		public static string GetString2962() { return CachedStrings[2962] ?? DecodeString(2962, 75319, 12); }
		/// <summary>
		/// DriveItem.DisplayPath formats this with FilePath as argument 0 and DriveLetter as
		/// argument 1. It is reached only when DriveLetter is non-zero.
		/// </summary>
		public static string GetString2963() { return CachedStrings[2963] ?? DecodeString(2963, 75331, 10); }
		/// <summary>
		/// ShareItem returns this unchanged as its tooltip.
		/// </summary>
		public static string GetString2964() { return CachedStrings[2964] ?? DecodeString(2964, 75341, 13); }
		/// <summary>
		/// 2965 and 2966 each have a third argument of 2, the smallest in this run, which they
		/// share with 2971 and 3021; 75354 plus 2 gives 75356.
		/// </summary>
		public static string GetString2965() { return CachedStrings[2965] ?? DecodeString(2965, 75354, 2); }
		public static string GetString2966() { return CachedStrings[2966] ?? DecodeString(2966, 75356, 2); }
		public static string GetString2967() { return CachedStrings[2967] ?? DecodeString(2967, 75358, 21); }
		public static string GetString2968() { return CachedStrings[2968] ?? DecodeString(2968, 75379, 5); }
		public static string GetString2969() { return CachedStrings[2969] ?? DecodeString(2969, 75384, 4); }
		public static string GetString2970() { return CachedStrings[2970] ?? DecodeString(2970, 75388, 7); }
		public static string GetString2971() { return CachedStrings[2971] ?? DecodeString(2971, 75395, 2); }
		public static string GetString2972() { return CachedStrings[2972] ?? DecodeString(2972, 75397, 12); }
		public static string GetString2973() { return CachedStrings[2973] ?? DecodeString(2973, 75409, 32); }
		public static string GetString2974() { return CachedStrings[2974] ?? DecodeString(2974, 75441, 13); }
		public static string GetString2975() { return CachedStrings[2975] ?? DecodeString(2975, 75454, 44); }
		public static string GetString2976() { return CachedStrings[2976] ?? DecodeString(2976, 75498, 29); }
		public static string GetString2977() { return CachedStrings[2977] ?? DecodeString(2977, 75527, 18); }
		public static string GetString2978() { return CachedStrings[2978] ?? DecodeString(2978, 75545, 13); }
		public static string GetString2979() { return CachedStrings[2979] ?? DecodeString(2979, 75558, 15); }
		public static string GetString2980() { return CachedStrings[2980] ?? DecodeString(2980, 75573, 10); }
		public static string GetString2981() { return CachedStrings[2981] ?? DecodeString(2981, 75583, 15); }
		public static string GetString2982() { return CachedStrings[2982] ?? DecodeString(2982, 75598, 9); }
		public static string GetString2983() { return CachedStrings[2983] ?? DecodeString(2983, 75607, 14); }
		public static string GetString2984() { return CachedStrings[2984] ?? DecodeString(2984, 75621, 8); }
		public static string GetString2985() { return CachedStrings[2985] ?? DecodeString(2985, 75629, 18); }
		public static string GetString2986() { return CachedStrings[2986] ?? DecodeString(2986, 75647, 87); }
		public static string GetString2987() { return CachedStrings[2987] ?? DecodeString(2987, 75734, 15); }
		public static string GetString2988() { return CachedStrings[2988] ?? DecodeString(2988, 75749, 29); }
		public static string GetString2989() { return CachedStrings[2989] ?? DecodeString(2989, 75778, 15); }
		public static string GetString2990() { return CachedStrings[2990] ?? DecodeString(2990, 75793, 28); }
		public static string GetString2991() { return CachedStrings[2991] ?? DecodeString(2991, 75821, 13); }
		public static string GetString2992() { return CachedStrings[2992] ?? DecodeString(2992, 75834, 35); }
		public static string GetString2993() { return CachedStrings[2993] ?? DecodeString(2993, 75869, 20); }
		public static string GetString2994() { return CachedStrings[2994] ?? DecodeString(2994, 75889, 16); }
		public static string GetString2995() { return CachedStrings[2995] ?? DecodeString(2995, 75905, 19); }
		public static string GetString2996() { return CachedStrings[2996] ?? DecodeString(2996, 75924, 14); }
		public static string GetString2997() { return CachedStrings[2997] ?? DecodeString(2997, 75938, 14); }
		public static string GetString2998() { return CachedStrings[2998] ?? DecodeString(2998, 75952, 9); }
		public static string GetString2999() { return CachedStrings[2999] ?? DecodeString(2999, 75961, 14); }
		public static string GetString3000() { return CachedStrings[3000] ?? DecodeString(3000, 75975, 17); }
		public static string GetString3001() { return CachedStrings[3001] ?? DecodeString(3001, 75992, 12); }
		public static string GetString3002() { return CachedStrings[3002] ?? DecodeString(3002, 76004, 23); }
		public static string GetString3003() { return CachedStrings[3003] ?? DecodeString(3003, 76027, 36); }
		public static string GetString3004() { return CachedStrings[3004] ?? DecodeString(3004, 76063, 17); }
		public static string GetString3005() { return CachedStrings[3005] ?? DecodeString(3005, 76080, 12); }
		public static string GetString3006() { return CachedStrings[3006] ?? DecodeString(3006, 76092, 18); }
		public static string GetString3007() { return CachedStrings[3007] ?? DecodeString(3007, 76110, 24); }
		public static string GetString3008() { return CachedStrings[3008] ?? DecodeString(3008, 76134, 19); }
		public static string GetString3009() { return CachedStrings[3009] ?? DecodeString(3009, 76153, 15); }
		public static string GetString3010() { return CachedStrings[3010] ?? DecodeString(3010, 76168, 16); }
		public static string GetString3011() { return CachedStrings[3011] ?? DecodeString(3011, 76184, 13); }
		public static string GetString3012() { return CachedStrings[3012] ?? DecodeString(3012, 76197, 14); }
		public static string GetString3013() { return CachedStrings[3013] ?? DecodeString(3013, 76211, 16); }
		public static string GetString3014() { return CachedStrings[3014] ?? DecodeString(3014, 76227, 51); }
		public static string GetString3015() { return CachedStrings[3015] ?? DecodeString(3015, 76278, 19); }
		public static string GetString3016() { return CachedStrings[3016] ?? DecodeString(3016, 76297, 29); }
		public static string GetString3017() { return CachedStrings[3017] ?? DecodeString(3017, 76326, 18); }
		public static string GetString3018() { return CachedStrings[3018] ?? DecodeString(3018, 76344, 14); }
		public static string GetString3019() { return CachedStrings[3019] ?? DecodeString(3019, 76358, 17); }
		public static string GetString3020() { return CachedStrings[3020] ?? DecodeString(3020, 76375, 19); }
		public static string GetString3021() { return CachedStrings[3021] ?? DecodeString(3021, 76394, 2); }
		public static string GetString3022() { return CachedStrings[3022] ?? DecodeString(3022, 76396, 23); }
		public static string GetString3023() { return CachedStrings[3023] ?? DecodeString(3023, 76419, 81); }
		public static string GetString3024() { return CachedStrings[3024] ?? DecodeString(3024, 76500, 66); }
		/// <summary>
		/// This is the last link: 76566 plus 40 gives 76606, the end of this run, and a getter
		/// added after 3025 would continue the chain from there.
		/// </summary>
		public static string GetString3025() { return CachedStrings[3025] ?? DecodeString(3025, 76566, 40); }
	}
}
