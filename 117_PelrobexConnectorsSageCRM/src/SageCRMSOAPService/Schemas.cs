namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService
{
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum adli_type
    {
        
        /// <remarks/>
        Business,
        
        /// <remarks/>
        Billing,
        
        /// <remarks/>
        Shipping,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_foundver
    {
        
        /// <remarks/>
        CaseTargetVer1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1.0")]
        Item10,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2.0")]
        Item20,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3.0")]
        Item30,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("4.0")]
        Item40,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_priority
    {
        
        /// <remarks/>
        Low,
        
        /// <remarks/>
        Normal,
        
        /// <remarks/>
        High,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_problemtype
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Additional Software Required")]
        AdditionalSoftwareRequired,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Software Bug")]
        SoftwareBug,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Setup/Installation")]
        SetupInstallation,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Customer knowledge")]
        Customerknowledge,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_product
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Expense Check")]
        ExpenseCheck,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("TimEx 5 Enterprise")]
        TimEx5Enterprise,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Time Manager")]
        TimeManager,
        
        /// <remarks/>
        Consultancy,
        
        /// <remarks/>
        Training,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_productarea
    {
        
        /// <remarks/>
        Install,
        
        /// <remarks/>
        Software,
        
        /// <remarks/>
        Database,
        
        /// <remarks/>
        Training,
        
        /// <remarks/>
        Documentation,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_slaid
    {
        
        /// <remarks/>
        Gold,
        
        /// <remarks/>
        Silver,
        
        /// <remarks/>
        Bronze,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_slaseverity
    {
        
        /// <remarks/>
        Low,
        
        /// <remarks/>
        Medium,
        
        /// <remarks/>
        High,
    }

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum addr_country
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Afghanistan, Islamic State")]
        AfghanistanIslamicState,
        
        /// <remarks/>
        Albania,
        
        /// <remarks/>
        Algeria,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("American Samoa")]
        AmericanSamoa,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Andorra, Principality of")]
        AndorraPrincipalityof,
        
        /// <remarks/>
        Angola,
        
        /// <remarks/>
        Anguilla,
        
        /// <remarks/>
        Antarctica,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Antigua and Barbuda")]
        AntiguaandBarbuda,
        
        /// <remarks/>
        Argentina,
        
        /// <remarks/>
        Armenia,
        
        /// <remarks/>
        Aruba,
        
        /// <remarks/>
        Australia,
        
        /// <remarks/>
        Austria,
        
        /// <remarks/>
        Azerbaijan,
        
        /// <remarks/>
        Bahamas,
        
        /// <remarks/>
        Bahrain,
        
        /// <remarks/>
        Bangladesh,
        
        /// <remarks/>
        Barbados,
        
        /// <remarks/>
        Belarus,
        
        /// <remarks/>
        Belgium,
        
        /// <remarks/>
        Belize,
        
        /// <remarks/>
        Benin,
        
        /// <remarks/>
        Bermuda,
        
        /// <remarks/>
        Bhutan,
        
        /// <remarks/>
        Bolivia,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Bosnia-Herzegovina")]
        BosniaHerzegovina,
        
        /// <remarks/>
        Botswana,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Bouvet Island")]
        BouvetIsland,
        
        /// <remarks/>
        Brazil,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("British Indian Ocean Terr.")]
        BritishIndianOceanTerr,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Brunei Darussalam")]
        BruneiDarussalam,
        
        /// <remarks/>
        Bulgaria,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Burkina Faso")]
        BurkinaFaso,
        
        /// <remarks/>
        Burundi,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Cambodia, Kingdom of")]
        CambodiaKingdomof,
        
        /// <remarks/>
        Cameroon,
        
        /// <remarks/>
        Canada,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Cape Verde")]
        CapeVerde,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Cayman Islands")]
        CaymanIslands,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Central African Republic")]
        CentralAfricanRepublic,
        
        /// <remarks/>
        Chad,
        
        /// <remarks/>
        Chile,
        
        /// <remarks/>
        China,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Christmas Island")]
        ChristmasIsland,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Cocos (Keeling) Islands")]
        CocosKeelingIslands,
        
        /// <remarks/>
        Colombia,
        
        /// <remarks/>
        Comoros,
        
        /// <remarks/>
        Congo,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Congo, Democratic Republic")]
        CongoDemocraticRepublic,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Cook Islands")]
        CookIslands,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Costa Rica")]
        CostaRica,

        country, // whatever the documentation says, country can appear as "country".

        /// <remarks/>
        Croatia,
        
        /// <remarks/>
        Cuba,
        
        /// <remarks/>
        Cyprus,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Czech Republic")]
        CzechRepublic,
        
        /// <remarks/>
        Denmark,
        
        /// <remarks/>
        Djibouti,
        
        /// <remarks/>
        Dominica,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Dominican Republic")]
        DominicanRepublic,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("East Timor")]
        EastTimor,
        
        /// <remarks/>
        Ecuador,
        
        /// <remarks/>
        Egypt,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("El Salvador")]
        ElSalvador,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Equatorial Guinea")]
        EquatorialGuinea,
        
        /// <remarks/>
        Eritrea,
        
        /// <remarks/>
        Estonia,
        
        /// <remarks/>
        Ethiopia,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Falkland Islands")]
        FalklandIslands,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Faroe Islands")]
        FaroeIslands,
        
        /// <remarks/>
        Fiji,
        
        /// <remarks/>
        Finland,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Former Czechoslovakia")]
        FormerCzechoslovakia,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Former USSR")]
        FormerUSSR,
        
        /// <remarks/>
        France,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("France (European Territory)")]
        FranceEuropeanTerritory,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("French Guyana")]
        FrenchGuyana,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("French Southern Territories")]
        FrenchSouthernTerritories,
        
        /// <remarks/>
        Gabon,
        
        /// <remarks/>
        Gambia,
        
        /// <remarks/>
        Georgia,
        
        /// <remarks/>
        Germany,
        
        /// <remarks/>
        Ghana,
        
        /// <remarks/>
        Gibraltar,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Great Britain")]
        GreatBritain,
        
        /// <remarks/>
        Greece,
        
        /// <remarks/>
        Greenland,
        
        /// <remarks/>
        Grenada,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Guadeloupe (French)")]
        GuadeloupeFrench,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Guam (USA)")]
        GuamUSA,
        
        /// <remarks/>
        Guatemala,
        
        /// <remarks/>
        Guinea,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Guinea Bissau")]
        GuineaBissau,
        
        /// <remarks/>
        Guyana,
        
        /// <remarks/>
        Haiti,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Heard and McDonald Islands")]
        HeardandMcDonaldIslands,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Holy See (Vatican City)")]
        HolySeeVaticanCity,
        
        /// <remarks/>
        Honduras,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Hong Kong")]
        HongKong,
        
        /// <remarks/>
        Hungary,
        
        /// <remarks/>
        Iceland,
        
        /// <remarks/>
        India,
        
        /// <remarks/>
        Iran,
        
        /// <remarks/>
        Iraq,
        
        /// <remarks/>
        Ireland,
        
        /// <remarks/>
        Israel,
        
        /// <remarks/>
        Italy,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Ivory Coast (Cote D\'Ivoire)")]
        IvoryCoastCoteDIvoire,
        
        /// <remarks/>
        Jamaica,
        
        /// <remarks/>
        Japan,
        
        /// <remarks/>
        Jordan,
        
        /// <remarks/>
        Kazakhstan,
        
        /// <remarks/>
        Kenya,
        
        /// <remarks/>
        Kiribati,
        
        /// <remarks/>
        Kuwait,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Kyrgyz Republic (Kyrgyzstan)")]
        KyrgyzRepublicKyrgyzstan,
        
        /// <remarks/>
        Laos,
        
        /// <remarks/>
        Latvia,
        
        /// <remarks/>
        Lebanon,
        
        /// <remarks/>
        Lesotho,
        
        /// <remarks/>
        Liberia,
        
        /// <remarks/>
        Libya,
        
        /// <remarks/>
        Liechtenstein,
        
        /// <remarks/>
        Lithuania,
        
        /// <remarks/>
        Luxembourg,
        
        /// <remarks/>
        Macau,
        
        /// <remarks/>
        Macedonia,
        
        /// <remarks/>
        Madagascar,
        
        /// <remarks/>
        Malawi,
        
        /// <remarks/>
        Malaysia,
        
        /// <remarks/>
        Maldives,
        
        /// <remarks/>
        Mali,
        
        /// <remarks/>
        Malta,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Marshall Islands")]
        MarshallIslands,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Martinique (French)")]
        MartiniqueFrench,
        
        /// <remarks/>
        Mauritania,
        
        /// <remarks/>
        Mauritius,
        
        /// <remarks/>
        Mayotte,
        
        /// <remarks/>
        Mexico,
        
        /// <remarks/>
        Micronesia,
        
        /// <remarks/>
        Moldavia,
        
        /// <remarks/>
        Monaco,
        
        /// <remarks/>
        Mongolia,
        
        /// <remarks/>
        Montserrat,
        
        /// <remarks/>
        Morocco,
        
        /// <remarks/>
        Mozambique,
        
        /// <remarks/>
        Myanmar,
        
        /// <remarks/>
        Namibia,
        
        /// <remarks/>
        Nauru,
        
        /// <remarks/>
        Nepal,
        
        /// <remarks/>
        Netherlands,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Netherlands Antilles")]
        NetherlandsAntilles,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Neutral Zone")]
        NeutralZone,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("New Caledonia (French)")]
        NewCaledoniaFrench,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("New Zealand")]
        NewZealand,
        
        /// <remarks/>
        Nicaragua,
        
        /// <remarks/>
        Niger,
        
        /// <remarks/>
        Nigeria,
        
        /// <remarks/>
        Niue,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Norfolk Island")]
        NorfolkIsland,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("North Korea")]
        NorthKorea,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Northern Mariana Islands")]
        NorthernMarianaIslands,
        
        /// <remarks/>
        Norway,
        
        /// <remarks/>
        Oman,
        
        /// <remarks/>
        Pakistan,
        
        /// <remarks/>
        Palau,
        
        /// <remarks/>
        Panama,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Papua New Guinea")]
        PapuaNewGuinea,
        
        /// <remarks/>
        Paraguay,
        
        /// <remarks/>
        Peru,
        
        /// <remarks/>
        Philippines,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Pitcairn Island")]
        PitcairnIsland,
        
        /// <remarks/>
        Poland,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Polynesia (French)")]
        PolynesiaFrench,
        
        /// <remarks/>
        Portugal,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Puerto Rico")]
        PuertoRico,
        
        /// <remarks/>
        Qatar,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Reunion (French)")]
        ReunionFrench,
        
        /// <remarks/>
        Romania,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Russian Federation")]
        RussianFederation,
        
        /// <remarks/>
        Rwanda,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("S. Georgia & S. Sandwich Is.")]
        SGeorgiaSSandwichIs,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Saint Helena")]
        SaintHelena,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Saint Kitts & Nevis Anguilla")]
        SaintKittsNevisAnguilla,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Saint Lucia")]
        SaintLucia,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Saint Pierre and Miquelon")]
        SaintPierreandMiquelon,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Saint Tome (Sao Tome)")]
        SaintTomeSaoTome,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Saint Vincent & Grenadines")]
        SaintVincentGrenadines,
        
        /// <remarks/>
        Samoa,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("San Marino")]
        SanMarino,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Saudi Arabia")]
        SaudiArabia,
        
        /// <remarks/>
        Senegal,
        
        /// <remarks/>
        Seychelles,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Sierra Leone")]
        SierraLeone,
        
        /// <remarks/>
        Singapore,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Slovak Republic")]
        SlovakRepublic,
        
        /// <remarks/>
        Slovenia,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Solomon Islands")]
        SolomonIslands,
        
        /// <remarks/>
        Somalia,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("South Africa")]
        SouthAfrica,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("South Korea")]
        SouthKorea,
        
        /// <remarks/>
        Spain,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Sri Lanka")]
        SriLanka,
        
        /// <remarks/>
        Sudan,
        
        /// <remarks/>
        Suriname,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Svalbard and Jan Mayen Is.")]
        SvalbardandJanMayenIs,
        
        /// <remarks/>
        Swaziland,
        
        /// <remarks/>
        Sweden,
        
        /// <remarks/>
        Switzerland,
        
        /// <remarks/>
        Syria,
        
        /// <remarks/>
        Tadjikistan,
        
        /// <remarks/>
        Taiwan,
        
        /// <remarks/>
        Tanzania,
        
        /// <remarks/>
        Thailand,
        
        /// <remarks/>
        Togo,
        
        /// <remarks/>
        Tokelau,
        
        /// <remarks/>
        Tonga,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Trinidad and Tobago")]
        TrinidadandTobago,
        
        /// <remarks/>
        Tunisia,
        
        /// <remarks/>
        Turkey,
        
        /// <remarks/>
        Turkmenistan,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Turks and Caicos Islands")]
        TurksandCaicosIslands,
        
        /// <remarks/>
        Tuvalu,
        
        /// <remarks/>
        Uganda,
        
        /// <remarks/>
        Ukraine,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("United Arab Emirates")]
        UnitedArabEmirates,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("United Kingdom")]
        UnitedKingdom,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("United States")]
        UnitedStates,
        
        /// <remarks/>
        Uruguay,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("USA Minor Outlying Islands")]
        USAMinorOutlyingIslands,
        
        /// <remarks/>
        Uzbekistan,
        
        /// <remarks/>
        Vanuatu,
        
        /// <remarks/>
        Venezuela,
        
        /// <remarks/>
        Vietnam,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Virgin Islands (British)")]
        VirginIslandsBritish,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Virgin Islands (USA)")]
        VirginIslandsUSA,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Wallis and Futuna Islands")]
        WallisandFutunaIslands,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Western Sahara")]
        WesternSahara,
        
        /// <remarks/>
        Yemen,
        
        /// <remarks/>
        Yugoslavia,
        
        /// <remarks/>
        Zaire,
        
        /// <remarks/>
        Zambia,
        
        /// <remarks/>
        Zimbabwe,
    }
}
