namespace Pelrobex.Connectors.SageCRM.SageCRMSOAPService {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum lead_companycountry {
        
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
        
        /// <remarks/>
        country,
        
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum lead_companyemployees {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("< 20")]
        Item20,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("21 - 50")]
        Item2150,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("51 - 100")]
        Item51100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("101 - 200")]
        Item101200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("201 - 500")]
        Item201500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("501+")]
        Item501,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_solutiontype {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Ship component")]
        Shipcomponent,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Replace component")]
        Replacecomponent,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("On-site Engineer")]
        OnsiteEngineer,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Knowledge base/FAQs")]
        KnowledgebaseFAQs,
        
        /// <remarks/>
        Training,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_source {
        
        /// <remarks/>
        Phone,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("E-mail")]
        Email,
        
        /// <remarks/>
        Fax,
        
        /// <remarks/>
        Web,
        
        /// <remarks/>
        Letter,
        
        /// <remarks/>
        Employee,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_targetver {
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_stage {
        
        /// <remarks/>
        Logged,
        
        /// <remarks/>
        Queued,
        
        /// <remarks/>
        Investigating,
        
        /// <remarks/>
        Waiting,
        
        /// <remarks/>
        Solved,
        
        /// <remarks/>
        Confirmed,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_employees {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("< 20")]
        Item20,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("21 - 50")]
        Item2150,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("51 - 100")]
        Item51100,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("101 - 200")]
        Item101200,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("201 - 500")]
        Item201500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("501+")]
        Item501,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_indcode {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Industry Code")]
        IndustryCode,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_mailrestriction {
        
        /// <remarks/>
        No,
        
        /// <remarks/>
        Yes,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_revenue {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("<1$M")]
        Item1M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("<1M")]
        Item1M1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("<$1M")]
        Item1M2,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$1M - $5M")]
        Item1M5M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$5M - $10M")]
        Item5M10M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$10M - $20M")]
        Item10M20M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$20M - $50M")]
        Item20M50M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$50M - $100M")]
        Item50M100M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$101M+")]
        Item101M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$201M+")]
        Item201M,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("$500M+")]
        Item500M,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_sector {
        
        /// <remarks/>
        Agriculture,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Construction/Engineering")]
        ConstructionEngineering,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Computers - Hardware")]
        ComputersHardware,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Computers - Services")]
        ComputersServices,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Computers - Software")]
        ComputersSoftware,
        
        /// <remarks/>
        Distribution,
        
        /// <remarks/>
        Entertainment,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Finance / Banking / Insurance")]
        FinanceBankingInsurance,
        
        /// <remarks/>
        Government,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Health Care")]
        HealthCare,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Internet Services")]
        InternetServices,
        
        /// <remarks/>
        Manufacturer,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Marketing / Advertising")]
        MarketingAdvertising,
        
        /// <remarks/>
        Media,
        
        /// <remarks/>
        Medical,
        
        /// <remarks/>
        Pharmaceutical,
        
        /// <remarks/>
        Localization,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Professional Services")]
        ProfessionalServices,
        
        /// <remarks/>
        Retail,
        
        /// <remarks/>
        Telecommunications,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Training / Education")]
        TrainingEducation,
        
        /// <remarks/>
        Transportation,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Travel & Leisure")]
        TravelLeisure,
        
        /// <remarks/>
        Utilities,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_slaid {
        
        /// <remarks/>
        Gold,
        
        /// <remarks/>
        Silver,
        
        /// <remarks/>
        Bronze,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_source {
        
        /// <remarks/>
        Phone,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("E-mail")]
        Email,
        
        /// <remarks/>
        Fax,
        
        /// <remarks/>
        Web,
        
        /// <remarks/>
        Letter,
        
        /// <remarks/>
        Employee,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Customer Referral")]
        CustomerReferral,
        
        /// <remarks/>
        Advertisement,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Trade Press")]
        TradePress,
        
        /// <remarks/>
        Tradeshow,
        
        /// <remarks/>
        Import,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_status {
        
        /// <remarks/>
        Active,
        
        /// <remarks/>
        Archive,
        
        /// <remarks/>
        Closed,
        
        /// <remarks/>
        Inactive,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_territory {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Computers - Software")]
        ComputersSoftware,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Health Care")]
        HealthCare,
        
        /// <remarks/>
        Africa,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Asia-Pacific")]
        AsiaPacific,
        
        /// <remarks/>
        Europe,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Middle East")]
        MiddleEast,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("US Central")]
        USCentral,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("US East")]
        USEast,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("US West")]
        USWest,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comp_type {
        
        /// <remarks/>
        Customer,
        
        /// <remarks/>
        Prospect,
        
        /// <remarks/>
        Competitor,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Industry Analyst")]
        IndustryAnalyst,
        
        /// <remarks/>
        Partner,
        
        /// <remarks/>
        Reseller,
        
        /// <remarks/>
        Supplier,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum case_status {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("In Progress")]
        InProgress,
        
        /// <remarks/>
        Closed,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comm_priority {
        
        /// <remarks/>
        Low,
        
        /// <remarks/>
        Normal,
        
        /// <remarks/>
        High,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comm_status {
        
        /// <remarks/>
        Cancelled,
        
        /// <remarks/>
        Complete,
        
        /// <remarks/>
        Pending,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("In Progress")]
        InProgress,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comm_type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Appointments Only")]
        AppointmentsOnly,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Tasks Only")]
        TasksOnly,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comm_action {
        
        /// <remarks/>
        Vacation,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Phone Out")]
        PhoneOut,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Phone In")]
        PhoneIn,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Letter Out")]
        LetterOut,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Letter In")]
        LetterIn,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("E-mail Out")]
        EmailOut,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("E-mail In")]
        EmailIn,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Fax Out")]
        FaxOut,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Fax In")]
        FaxIn,
        
        /// <remarks/>
        Meeting,
        
        /// <remarks/>
        Demo,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("To Do")]
        ToDo,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comm_outcome {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Customer Service Case Resolved")]
        CustomerServiceCaseResolved,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Customer Service Case Progressed")]
        CustomerServiceCaseProgressed,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Sale Opportunity progressed")]
        SaleOpportunityprogressed,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Sales Opportunity Closed")]
        SalesOpportunityClosed,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Not carried out")]
        Notcarriedout,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comm_notifydelta {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Don\'t remind me")]
        Dontremindme,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("0 minutes")]
        Item0minutes,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5 minutes")]
        Item5minutes,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("10 minutes")]
        Item10minutes,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("15 minutes")]
        Item15minutes,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("30 minutes")]
        Item30minutes,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1 hour")]
        Item1hour,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2 hours")]
        Item2hours,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3 hours")]
        Item3hours,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("4 hours")]
        Item4hours,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5 hours")]
        Item5hours,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("6 hours")]
        Item6hours,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("7 hours")]
        Item7hours,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("8 hours")]
        Item8hours,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1 day")]
        Item1day,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2 days")]
        Item2days,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3 days")]
        Item3days,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("4 days")]
        Item4days,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5 days")]
        Item5days,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1 week")]
        Item1week,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2 weeks")]
        Item2weeks,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum comm_smsmessagesent {
        
        /// <remarks/>
        No,
        
        /// <remarks/>
        Yes,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum cmli_comm_waveresponse {
        
        /// <remarks/>
        Bad,
        
        /// <remarks/>
        Good,
        
        /// <remarks/>
        Indifferent,
        
        /// <remarks/>
        None,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum cmli_comm_initialwave {
        
        /// <remarks/>
        No,
        
        /// <remarks/>
        Yes,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum cmli_smsmessagesent {
        
        /// <remarks/>
        No,
        
        /// <remarks/>
        Yes,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/type")]
    public enum crmrecordtype {
        
        /// <remarks/>
        @string,
        
        /// <remarks/>
        datetime,
        
        /// <remarks/>
        integer,
        
        /// <remarks/>
        @decimal,
        
        /// <remarks/>
        crmrecord,
        
        /// <remarks/>
        multiselectfield,
    }
}
