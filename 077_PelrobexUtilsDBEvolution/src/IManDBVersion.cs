namespace Pelrobex.Utils.DBEvolution
{
    /// <summary>
    /// Iman Database versions.
    /// </summary>
    public enum IManDBVersion
    {
        /// <summary>
        /// Not created
        /// </summary>
        NotCreated = 0,
        /// <summary>
        /// V1.1
        /// </summary>
        Version1_1 = 1,
        /// <summary>
        /// V1.2
        /// </summary>
        Version1_2 = 2,
        /// <summary>
        /// V1.3
        /// </summary>
        Version1_3 = 3,
        /// <summary>
        /// V1.4
        /// </summary>
        Version1_4 = 4,
        /// <summary>
        /// V1.5
        /// </summary>
        Version1_5 = 5,
        /// <summary>
        /// V1.6
        /// </summary>
        Version1_6 = 6,
        /// <summary>
        /// V1.7
        /// </summary>
        Version1_7 = 7,
        /// <summary>
        /// V1.8
        /// </summary>
        Version1_8 = 8,
        /// <summary>
        /// V1.9
        /// </summary>
        Version1_9 = 9,
        /// <summary>
        /// V1.91
        /// </summary>
        Version1_91 = 10,
        /// <summary>
        /// V1.92
        /// </summary>
        Version1_92 = 11,
        /// <summary>
        /// V1.93
        /// </summary>
        Version1_93 = 12,
        /// <summary>
        /// V1.94
        /// </summary>
        Version1_94 = 13,
        /// <summary>
        /// v2.00
        /// </summary>
        Version2_00 = 14,
        /// <summary>
        /// V2.01
        /// </summary>
        Version2_01 = 15,
        /// <summary>
        /// V2.02
        /// </summary>
        Version2_02 = 16,
        /// <summary>
        /// V2.1
        /// </summary>
        Version2_1 = 17,
        /// <summary>
        /// V2.12
        /// </summary>
        Version2_12 = 18,
        /// <summary>
        /// V2.13
        /// </summary>
        Version2_13 = 19,
        /// <summary>
        /// V3.0
        /// </summary>
        Version3_0 = 20,
        /// <summary>
        /// V3.0.1
        /// </summary>
        Version3_01 = 21,
        /// <summary>
        /// V3.0.2
        /// </summary>
        Version3_02 = 22,
        /// <summary>
        /// V3.0.3
        /// </summary>
        Version3_03 = 23,
        /// <summary>
        /// V3.0.4
        /// </summary>
        Version3_04 = 24,
        /// <summary>
        /// V3.0.5
        /// </summary>
        Version3_05 = 25,
        /// <summary>
        /// V3.0.6
        /// </summary>
        Version3_06 = 26,
        /// <summary>
        /// V3.0.7
        /// </summary>
        Version3_07 = 27,
        /// <summary>
        /// V3.1
        /// </summary>
        Version3_1 = 28,
        /// <summary>
        /// V3.1.1
        /// </summary>
        Version3_11 = 29,
        /// <summary>
        /// V3.1.2
        /// </summary>
        Version3_12 = 30,
        /// <summary>
        /// V3.2.1
        /// </summary>
        Version3_21 = 31,
        /// <summary>
        /// V4.0
        /// </summary>
        Version4_0 = 32,
        /// <summary>
        /// V4.0.1
        /// </summary>
        Version4_01 = 33,
        /// <summary>
        /// V4.1
        /// </summary>
        Version4_1 = 34,
        /// <summary>
        /// V4.1.1
        /// </summary>
        Version4_11 = 35,
        /// <summary>
        /// V4.1.2
        /// </summary>
        Version4_12 = 36,
        /// <summary>
        /// V4.1.3
        /// </summary>
        Version4_13 = 37,
        /// <summary>
        /// V4.2.0
        /// </summary>
        Version4_20 = 38,
        /// <summary>
        /// V4.2.1
        /// </summary>
        Version4_21 = 39,
        /// <summary>
        /// V5.0
        /// </summary>
        Version5_0 = 40,
        /// <summary>
        /// V5.0.1
        /// </summary>
        Version5_01 = 41,
        /// <summary>
        /// V5.0.2
        /// </summary>
        Version5_02 = 42,
        /// <summary>
        /// V5.0.3
        /// </summary>
        Version5_03 = 43,
        /// <summary>
        /// V5.0.4
        /// </summary>
        Version5_04 = 44,
        /// <summary>
        /// V5.0.5
        /// </summary>
        Version5_05 = 45,
        /// <summary>
        /// V5.0.6
        /// </summary>
        Version5_06 = 46,
        /// <summary>
        /// V5.0.7
        /// </summary>
        Version5_07 = 47,
        /// <summary>
        /// V5.1
        /// </summary>
        Version5_1 = 48,
        /// <summary>
        /// V5.1.1
        /// </summary>
        Version5_11 = 49,
        /// <summary>
        /// V5.1.2
        /// </summary>
        Version5_12 = 50,
        /// <summary>
        /// V5.1.9
        /// </summary>
        Version5_19 = 51,
        /// <summary>
        /// V5.2.0
        /// </summary>
        Version5_2 = 52,
        /// <summary>
        /// V6.0.0
        /// </summary>
        Version6_0 = 53,
        /// <summary>
        /// V6.0.1
        /// </summary>
        Version6_01 = 54,
        /// <summary>
        /// V6.0.2
        /// </summary>
        Version6_02 = 55,
        /// <summary>
        /// V6.0.3
        /// </summary>
        Version6_03 = 56,
        /// <summary>
        /// V6.0.4
        /// </summary>
        Version6_04 = 57,
        /// <summary>
        /// V6.0.5
        /// </summary>
        Version6_05 = 58,
        /// <summary>
        /// V6.0.6
        /// </summary>
        Version6_06 = 59,
        /// <summary>
        /// V6.0.7
        /// </summary>
        Version6_07 = 60,
    }
}
