-- Dictionary rows the screens need to be usable (loaded by db/create.sh after schema.sql): a small set of real
-- values of the Polish forest-management dictionaries (codes as the program's SQL and checks use them).

INSERT INTO f_parameter (dbvalidityyearfrom, dbvalidityyearto, objectfullname, taxation_year)
VALUES (2024, 2033, 'Lasy niestanowiące własności Skarbu Państwa', 2023);
INSERT INTO v_parameter (fr_nr) VALUES (NULL);

INSERT INTO f_arodes_typ_dic (arodes_typ_cd, arodes_typ_name) VALUES
 ('N-CTWO', 'Nadleśnictwo'), ('OBRĘB', 'Obręb leśny'), ('L-CTWO', 'Leśnictwo'), ('ODDZ', 'Oddział'),
 ('WYDZIEL', 'Wydzielenie'), ('PODODDZ', 'Pododdział');

-- Land register uses (użytki gruntowe) and soil quality classes (klasy bonitacyjne).
INSERT INTO f_area_use_dic (area_use_cd, area_use_name, area_use_nr) VALUES
 ('R', 'grunty orne', 1), ('S', 'sady', 2), ('Ł', 'łąki trwałe', 3), ('Ps', 'pastwiska trwałe', 4),
 ('Br', 'grunty rolne zabudowane', 5), ('Wsr', 'grunty pod stawami', 6), ('W', 'grunty pod rowami', 7),
 ('Lzr', 'grunty zadrzewione i zakrzewione na użytkach rolnych', 8), ('N', 'nieużytki', 9),
 ('Ls', 'lasy', 10), ('Lz', 'grunty zadrzewione i zakrzewione', 11), ('B', 'tereny mieszkaniowe', 12),
 ('dr', 'drogi', 13), ('Wp', 'grunty pod wodami płynącymi', 14), ('Ws', 'grunty pod wodami stojącymi', 15);
INSERT INTO f_soil_quality_dic (soil_quality_cd, soil_quality_name, soil_quality_nr) VALUES
 ('I', 'klasa I', 1), ('II', 'klasa II', 2), ('IIIa', 'klasa IIIa', 3), ('IIIb', 'klasa IIIb', 4),
 ('III', 'klasa III', 5), ('IVa', 'klasa IVa', 6), ('IVb', 'klasa IVb', 7), ('IV', 'klasa IV', 8),
 ('V', 'klasa V', 9), ('VI', 'klasa VI', 10), ('VIz', 'klasa VIz', 11);
INSERT INTO f_ownership_dic (ownership_cd, ownership_name, ownership_nr) VALUES
 ('OF', 'osoby fizyczne', 1), ('WSP', 'wspólnoty gruntowe', 2), ('SPÓŁ', 'spółdzielnie', 3),
 ('GMINA', 'gminy', 4), ('KOŚC', 'kościoły i związki wyznaniowe', 5), ('INNE', 'inne', 6);
INSERT INTO f_land_use_pl_dic (land_use_cd, land_use_name) VALUES
 ('ZL', 'grunty do zalesienia'), ('R', 'tereny rolnicze'), ('L', 'tereny leśne');

-- Area types (rodzaje powierzchni): SUPERGR_CAT_NAME groups them as the checks and reports expect;
-- TYPE_FL 'L' forest, 'N' non-forest; AREA_USE_CD is the matching land register use (check PRZ13).
INSERT INTO f_area_type_dic (area_type_cd, area_type_name, area_type_nr, area_use_cd, group_category_nr,
                             grp_category_name, supergr_cat_name, type_fl) VALUES
 ('D-STAN', 'drzewostan', 1, 'Ls', 1, 'zalesione', 'grunty leśne zalesione', 'L'),
 ('DRZEW', 'drzewostan', 2, 'Ls', 1, 'zalesione', 'grunty leśne zalesione', 'L'),
 ('PŁAZ', 'płazowina', 3, 'Ls', 2, 'niezalesione', 'grunty leśne niezalesione', 'L'),
 ('HAL', 'halizna', 4, 'Ls', 2, 'niezalesione', 'grunty leśne niezalesione', 'L'),
 ('ZRĄB', 'zrąb', 5, 'Ls', 2, 'niezalesione', 'grunty leśne niezalesione', 'L'),
 ('LP-RÓŻ', 'pas przeciwpożarowy', 6, 'Ls', 3, 'związane z gospodarką leśną', 'związ.z gosp.leśną', 'L'),
 ('DR-LEŚ', 'droga leśna', 7, 'Ls', 3, 'związane z gospodarką leśną', 'związ.z gosp.leśną', 'L'),
 ('ZAL', 'grunt przeznaczony do zalesienia', 8, 'R', 4, 'grunty do zalesienia', 'grunty nieleśne', 'N'),
 ('GR-ROL', 'grunt rolny', 9, 'R', 5, 'grunty rolne', 'grunty nieleśne', 'N'),
 ('NIEUŻ', 'nieużytek', 10, 'N', 6, 'nieużytki', 'grunty nieleśne', 'N'),
 ('WODA', 'wody', 11, 'Ws', 7, 'wody', 'grunty nieleśne', 'N');

INSERT INTO f_site_type_dic (site_type_cd, site_type_name, site_type_nr, site_type_grp_nr) VALUES
 ('BS', 'bór suchy', 1, 1), ('BŚW', 'bór świeży', 2, 1), ('BW', 'bór wilgotny', 3, 1), ('BB', 'bór bagienny', 4, 1),
 ('BMŚW', 'bór mieszany świeży', 5, 2), ('BMW', 'bór mieszany wilgotny', 6, 2), ('BMB', 'bór mieszany bagienny', 7, 2),
 ('LMŚW', 'las mieszany świeży', 8, 3), ('LMW', 'las mieszany wilgotny', 9, 3), ('LMB', 'las mieszany bagienny', 10, 3),
 ('LŚW', 'las świeży', 11, 4), ('LW', 'las wilgotny', 12, 4), ('OL', 'ols', 13, 4), ('OLJ', 'ols jesionowy', 14, 4),
 ('LŁ', 'las łęgowy', 15, 4);
INSERT INTO f_moistening_dic (moisture_cd, moisture_name, moisture_nr) VALUES
 ('S', 'suchy', 1), ('ŚW', 'świeży', 2), ('W', 'wilgotny', 3), ('B', 'bagienny', 4), ('Z', 'zalewowy', 5);
INSERT INTO f_degradation_dic (degradation_cd, degradation_name, degradation_nr) VALUES
 ('N', 'naturalny', 1), ('Z', 'zniekształcony', 2), ('O', 'odkształcony', 3), ('X', 'zdegenerowany', 4);
INSERT INTO f_soil_subtype_dic (soil_subtype_cd, soil_subtype_name, soil_subtype_nr) VALUES
 ('RDw', 'rdzawa właściwa', 1), ('RDb', 'rdzawa bielicowa', 2), ('BRk', 'brunatna kwaśna', 3),
 ('Bw', 'bielicowa właściwa', 4), ('Gw', 'glejowa właściwa', 5), ('Tn', 'torfowa niska', 6);
INSERT INTO f_soil_species_dic (soil_species_cd, soil_species_name, soil_species_nr) VALUES
 ('pl', 'piasek luźny', 1), ('ps', 'piasek słabogliniasty', 2), ('pgl', 'piasek gliniasty lekki', 3),
 ('gl', 'glina lekka', 4), ('gs', 'glina średnia', 5), ('ił', 'ił', 6);
INSERT INTO f_soil_level_dic (soil_level_cd, soil_level_name, soil_level_nr) VALUES
 ('1', 'warstwa 1', 1), ('2', 'warstwa 2', 2), ('3', 'warstwa 3', 3);
INSERT INTO f_soil_pec_dic (soil_pec_cd, soil_pec_name, soil_pec_nr) VALUES
 ('GLEJ', 'oglejenie', 1), ('KAMIE', 'kamienistość', 2);
INSERT INTO f_relief_dic (relief_cd, relief_name, relief_nr) VALUES
 ('RÓWN', 'równina', 1), ('FAL', 'teren falisty', 2), ('PAG', 'teren pagórkowaty', 3), ('GÓR', 'teren górzysty', 4);
INSERT INTO f_position_dic (position_cd, position_name, position_nr) VALUES
 ('RÓWN', 'równina', 1), ('STOK', 'stok', 2), ('STOK-D', 'dolna część stoku', 3), ('STOK-G', 'górna część stoku', 4),
 ('DOLINA', 'dolina', 5), ('WIERZ', 'wierzchowina', 6);
INSERT INTO f_slope_dic (slope_cd, slope_name, slope_nr) VALUES
 ('5', 'do 5°', 1), ('10', '6-10°', 2), ('20', '11-20°', 3), ('30', '21-30°', 4), ('100', 'powyżej 30°', 5);
INSERT INTO f_exposure_dic (exposure_cd, exposure_name, exposure_nr) VALUES
 ('N', 'północna', 1), ('NE', 'północno-wschodnia', 2), ('E', 'wschodnia', 3), ('SE', 'południowo-wschodnia', 4),
 ('S', 'południowa', 5), ('SW', 'południowo-zachodnia', 6), ('W', 'zachodnia', 7), ('NW', 'północno-zachodnia', 8);
INSERT INTO f_veg_cover_dic (veg_cover_cd, veg_cover_name, veg_cover_nr) VALUES
 ('BOR', 'borówkowa', 1), ('CHR', 'chrobotkowa', 2), ('MCH', 'mszysta', 3), ('SZCZ', 'szczawikowa', 4),
 ('ZIOŁ', 'ziołoroślowa', 5), ('TRAW', 'trawiasta', 6);
INSERT INTO f_plant_comm_dic (plant_comm_cd, plant_comm_name, plant_comm_nr) VALUES
 ('Cl-P', 'kontynentalny bór sosnowy świeży', 1), ('Q-P', 'kontynentalny bór mieszany', 2),
 ('T-C', 'grąd środkowoeuropejski', 3), ('F-Q', 'łęg jesionowo-olszowy', 4);
INSERT INTO f_stand_struct_dic (stand_struct_cd, stand_struct_name, stand_struct_nr) VALUES
 ('JDN', 'jednopiętrowy', 1), ('2 PIĘTR', 'dwupiętrowy', 2), ('DRZ Z P', 'drzewostan z przestojami', 3),
 ('KO', 'klasa odnowienia', 4), ('BP', 'budowa przerębowa', 5);
INSERT INTO f_forest_pec_dic (forest_pec_cd, forest_pec_name, forest_pec_nr) VALUES
 ('SAMOS', 'pochodzenie z samosiewu', 1), ('ODROŚL', 'pochodzenie odroślowe', 2), ('PODSAD', 'podsadzenia', 3);
INSERT INTO f_prot_categ_dic (prot_category_cd, prot_category_name, prot_category_nr, prot_grp_cd) VALUES
 ('GOSP', 'lasy gospodarcze', 1, 'GOSP'), ('OCHR', 'lasy ochronne', 2, 'OCHR'), ('REZ', 'rezerwaty przyrody', 3, 'REZ'),
 ('WOD', 'lasy wodochronne', 4, 'OCHR'), ('GLEB', 'lasy glebochronne', 5, 'OCHR');
INSERT INTO f_damage_degr_dic (damage_degree_cd, damage_degree_name, damage_degree_nr) VALUES
 ('0', 'brak uszkodzeń', 0), ('1', 'uszkodzenia słabe', 1), ('2', 'uszkodzenia średnie', 2), ('3', 'uszkodzenia silne', 3);
INSERT INTO f_end_cause_dic (cause_cd, cause_name, cause_nr) VALUES
 ('SZKODY', 'szkody biotyczne', 1), ('WIATR', 'szkody od wiatru', 2), ('GOSP', 'przyczyny gospodarcze', 3);

-- Tree species (SHRUBTREE_FL 'D' tree / 'K' shrub; ACT_TREE_GRP names the growth-function group).
INSERT INTO f_tree_species (species_cd, species_name, latin_name, species_num, bul_species_nr, shrubtree_fl,
                            act_tree_grp, volume_net_grp, avg_cut_age, valid_code) VALUES
 ('SO', 'sosna zwyczajna', 'Pinus sylvestris', 1, 1, 'D', 'SO', 'SO', 100, 'T'),
 ('ŚW', 'świerk pospolity', 'Picea abies', 2, 2, 'D', 'ŚW', 'ŚW', 80, 'T'),
 ('JD', 'jodła pospolita', 'Abies alba', 3, 3, 'D', 'JD', 'JD', 100, 'T'),
 ('MD', 'modrzew europejski', 'Larix decidua', 4, 4, 'D', 'MD', 'MD', 100, 'T'),
 ('DB', 'dąb szypułkowy', 'Quercus robur', 5, 5, 'D', 'DB', 'DB', 140, 'T'),
 ('BK', 'buk zwyczajny', 'Fagus sylvatica', 6, 6, 'D', 'BK', 'BK', 120, 'T'),
 ('BRZ', 'brzoza brodawkowata', 'Betula pendula', 7, 7, 'D', 'BRZ', 'BRZ', 70, 'T'),
 ('OL', 'olsza czarna', 'Alnus glutinosa', 8, 8, 'D', 'OL', 'OL', 70, 'T'),
 ('GB', 'grab zwyczajny', 'Carpinus betulus', 9, 9, 'D', 'GB', 'GB', 70, 'T'),
 ('JS', 'jesion wyniosły', 'Fraxinus excelsior', 10, 10, 'D', 'JS', 'JS', 100, 'T'),
 ('OS', 'osika', 'Populus tremula', 11, 11, 'D', 'OS', 'OS', 50, 'T'),
 ('LP', 'lipa drobnolistna', 'Tilia cordata', 12, 12, 'D', 'LP', 'LP', 100, 'T'),
 ('LSZ', 'leszczyna pospolita', 'Corylus avellana', 100, NULL, 'K', NULL, NULL, NULL, 'T'),
 ('JAŁ', 'jałowiec pospolity', 'Juniperus communis', 101, NULL, 'K', NULL, NULL, NULL, 'T');

-- Storeys (warstwy). STOREY_NR as the checks read it: 1 one-storey stand, 11/12 first/second storey of a
-- two-storey stand, 2 overstorey (przestój), 4..8 undergrowth, 9 understorey (podszyt), 10 seedlings (nalot).
INSERT INTO f_storey_dic (storey_cd, storey_name, storey_nr) VALUES
 ('DRZEW', 'drzewostan', 1), ('IP', 'I piętro', 11), ('IIP', 'II piętro', 12), ('PRZES', 'przestój', 2),
 ('PODR', 'podrost', 4), ('PODRII', 'podrost II', 5), ('PODSZ', 'podszyt', 9), ('NAL', 'nalot', 10);
INSERT INTO f_mixture_dic (mixture_cd, mixture_name, mixture_nr) VALUES
 ('JEDN', 'jednostkowe', 1), ('KĘP', 'kępowe', 2), ('GRUP', 'grupowe', 3), ('RZĘD', 'rzędowe', 4);
INSERT INTO f_density_dic (density_cd, density_name, density_nr) VALUES
 ('LUŹ', 'luźne', 1), ('PRZ', 'przerywane', 2), ('UM', 'umiarkowane', 3), ('PEŁ', 'pełne', 4);
INSERT INTO f_location_dic (location_cd, location_name, location_nr) VALUES
 ('C', 'całe wydzielenie', 1), ('M', 'miejscami', 2), ('P', 'pasami', 3);
INSERT INTO f_tree_stock_dic (tree_stock_cd, tree_stock_name, tree_stock_nr) VALUES
 ('PEŁ', 'pełne', 1), ('UM', 'umiarkowane', 2), ('NPEŁ', 'niepełne', 3), ('PRZ', 'przerwane', 4);
INSERT INTO f_silv_quality_dic (silv_quality_cd, silv_quality_name) VALUES
 (1, 'dobra'), (2, 'średnia'), (3, 'zła');
INSERT INTO f_techn_qual_dic (techn_quality_cd, techn_quality_name) VALUES
 (1, 'dobra'), (2, 'średnia'), (3, 'zła');
-- Parts in tenths (numeric codes, summed per storey by check GAT15) and PJD/MJS (single trees / places).
INSERT INTO f_part_dic (part_cd, part_name, part_nr) VALUES
 ('10', '10/10', 10), ('9', '9/10', 9), ('8', '8/10', 8), ('7', '7/10', 7), ('6', '6/10', 6), ('5', '5/10', 5),
 ('4', '4/10', 4), ('3', '3/10', 3), ('2', '2/10', 2), ('1', '1/10', 1), ('PJD', 'pojedynczo', 11),
 ('MJS', 'miejscami', 12);
INSERT INTO f_site_class_dic (site_class_cd, site_class_name, site_class_nr) VALUES
 ('IA', 'klasa bonitacji IA', 1), ('I', 'klasa bonitacji I', 2), ('II', 'klasa bonitacji II', 3),
 ('III', 'klasa bonitacji III', 4), ('IV', 'klasa bonitacji IV', 5), ('V', 'klasa bonitacji V', 6);
INSERT INTO f_phenomena_dic (phenomena_cd, phenomena_name, phenomena_nr) VALUES
 ('DRZEWO', 'drzewo (gatunek)', 1), ('PŁAT ROŚ', 'płat roślinności', 2), ('RUNO', 'runo', 3),
 ('POMNIK', 'pomnik przyrody', 4), ('GNIAZDO', 'gniazdo ptaka', 5);
INSERT INTO f_plant_dic (plant_cd, plant_name, plant_nr, red_book_cd, status_cd) VALUES
 ('BORÓW', 'borówka czarna', 1, NULL, NULL), ('KONW', 'konwalia majowa', 2, NULL, 'CZ'),
 ('WIDŁ', 'widłak goździsty', 3, NULL, 'CZ'), ('PAPR', 'paprotka zwyczajna', 4, NULL, NULL);
INSERT INTO f_specialarea_dic (special_area_cd, special_area_name, special_area_nr) VALUES
 ('D LUKA', 'luka w drzewostanie', 1), ('D PRZEZ', 'prześwietlenie', 2), ('KĘPA', 'kępa', 3),
 ('OD GNIA', 'odnowienie w gnieździe', 4), ('BAGNO', 'bagno', 5);

-- Measures (czynności gospodarcze); MEASURE_NR is text.
INSERT INTO f_measure (measure_cd, measure_name, measure_nr, valid_code) VALUES
 ('CP-P', 'czyszczenia późne', '1', 'T'), ('TW', 'trzebież wczesna', '2', 'T'), ('TP', 'trzebież późna', '3', 'T'),
 ('CW', 'czyszczenia wczesne', '4', 'T'), ('PIEL-W', 'pielęgnowanie upraw', '5', 'T'),
 ('ODN-Z', 'odnowienie po rębni zupełnej', '6', 'T'), ('RB-I', 'rębnia zupełna', '7', 'T'),
 ('ZAL', 'zalesienie', '8', 'T'), ('DOL', 'dolesienie luk', '9', 'T'), ('PODS', 'podsadzenia', '10', 'T');

INSERT INTO f_prot_area_dic (protec_area_cd, protec_area_name, protec_area_nr) VALUES
 ('N2000', 'obszar Natura 2000', 1), ('OChK', 'obszar chronionego krajobrazu', 2), ('PK', 'park krajobrazowy', 3),
 ('REZ', 'rezerwat przyrody', 4), ('UŻEK', 'użytek ekologiczny', 5);
INSERT INTO f_env_protect_dic (protec_area_cd, protec_area_name, protec_area_nr) VALUES
 ('N2000', 'obszary Natura 2000', 1), ('OChK', 'obszary chronionego krajobrazu', 2), ('PK', 'parki krajobrazowe', 3),
 ('REZ', 'rezerwaty przyrody', 4), ('UŻEK', 'użytki ekologiczne', 5), ('POMNIK', 'pomniki przyrody', 6);

-- Messages of the stand-description checks (TaxDescCheck): WARNING_ERROR_FL 'B' error, 'O' warning.
INSERT INTO f_error_dic (error_cd, warning_error_fl, error_message) VALUES
 ('ADR14', 'B', 'Adres leśny powtarza się w innym wydzieleniu'),
 ('CED11', 'B', 'Błędna kolejność cech drzewostanu'),
 ('WDZ11', 'O', 'Powierzchnia wydzielenia powinna być większa od zera'),
 ('WDZ12', 'B', 'Dla gruntów leśnych zalesionych należy podać budowę pionową drzewostanu'),
 ('WDZ13', 'B', 'Budowę pionową podaje się tylko dla gruntów leśnych zalesionych'),
 ('WDZ16', 'O', 'Dla gruntów leśnych należy podać typ siedliskowy lasu'),
 ('WDZ18', 'O', 'Dla gruntów leśnych należy podać pokrywę gleby'),
 ('WDZ36', 'O', 'Dla położenia na stoku należy podać wystawę i nachylenie'),
 ('WDZ37', 'O', 'Wystawę i nachylenie podaje się tylko dla położenia na stoku'),
 ('WDZ40', 'O', 'Brak gatunków docelowych (GTD) dla gruntów leśnych'),
 ('WAR13', 'B', 'Warstwa bez formy zmieszania może mieć tylko jeden gatunek z udziałem'),
 ('WAR14', 'O', 'Dla nalotu nie podaje się formy zmieszania'),
 ('WAR19', 'O', 'Dla podrostu i podszytu należy podać zadrzewienie'),
 ('WAR20', 'O', 'Dla nalotu nie podaje się zadrzewienia'),
 ('WAR21', 'B', 'Błędna kolejność warstw'),
 ('WAR22', 'B', 'Błędna kolejność numerów warstw'),
 ('WAR24', 'B', 'Dla podszytu i nalotu nie podaje się zwarcia'),
 ('WAR29', 'B', 'Warstwa bez opisu gatunków'),
 ('WAR31', 'B', 'Zadrzewienie niezgodne z rodzajem powierzchni'),
 ('WAR32', 'B', 'Warstwy niezgodne z budową pionową drzewostanu'),
 ('WAR33', 'B', 'Na gruncie zalesionym wymagany jest drzewostan lub piętro'),
 ('NTW11', 'O', 'Dla tej powierzchni wyróżnionej należy podać gatunek'),
 ('NTW13', 'B', 'Powierzchnia wyróżniona musi być większa od zera'),
 ('NTG12', 'B', 'Należy podać wiek gatunku powierzchni wyróżnionej'),
 ('NTG13', 'O', 'Wiek gatunku powierzchni wyróżnionej powyżej 200 lat'),
 ('WSK11', 'O', 'Powierzchnia zabiegu większa od powierzchni wydzielenia'),
 ('WSK99', 'O', 'Powierzchnia zabiegu powinna być większa od zera'),
 ('GAT11', 'B', 'Należy podać udział gatunku'),
 ('GAT12', 'B', 'Należy podać bonitację gatunku panującego'),
 ('GAT15', 'B', 'Suma udziałów gatunków w warstwie różna od 10'),
 ('GAT16', 'B', 'Błędna kolejność gatunków w warstwie'),
 ('GAT17', 'B', 'Dla gatunków pojedynczo i miejscami nie podaje się zasobności'),
 ('GAT18', 'B', 'Bonitację IA podaje się tylko dla sosny'),
 ('GAT19', 'B', 'Należy podać wiek gatunku'),
 ('GAT22', 'B', 'Dla podszytu i nalotu nie podaje się udziału'),
 ('GAT23', 'B', 'Brak zasobności przy podanej pierśnicy i wysokości'),
 ('GAT24', 'O', 'Zasobność bez pierśnicy lub wysokości'),
 ('GAT26', 'O', 'Wiek gatunku powyżej 200 lat'),
 ('GAT27', 'O', 'Pierśnica powyżej 200 cm'),
 ('GAT28', 'O', 'Wysokość powyżej 60 m'),
 ('GAT29', 'O', 'Zasobność powyżej 1200 m3/ha'),
 ('GAT30', 'B', 'Dla podrostu należy podać wysokość'),
 ('GAT98', 'B', 'Udziały gatunków w warstwie nie maleją'),
 ('GTD12', 'O', 'Dla gatunków docelowych nie podaje się udziału'),
 ('KAO11', 'B', 'Błędna kolejność kategorii ochronności'),
 ('OSB11', 'B', 'Błędna kolejność osobliwości'),
 ('OSB12', 'B', 'Powierzchnia osobliwości większa od powierzchni wydzielenia'),
 ('PRZ12', 'B', 'Suma powierzchni przywiązanych wydzieleń większa od powierzchni użytku'),
 ('PRZ14', 'O', 'Suma powierzchni przywiązanych wydzieleń mniejsza od powierzchni użytku');

-- Counties of one voivodeship (Małopolskie, TERYT 12) with a district and municipality, so that the community
-- dictionary screen offers real codes to add a community under.
INSERT INTO f_county (county_cd, county_nr, county_name) VALUES ('12', 12, 'małopolskie'), ('14', 14, 'mazowieckie');
INSERT INTO f_district (county_cd, district_cd, district_nr, district_name) VALUES
 ('12', '01', 1, 'bocheński'), ('12', '06', 6, 'krakowski'), ('14', '12', 12, 'miński');
INSERT INTO f_municipality (county_cd, district_cd, municipality_cd, municipality_nr, municipality_name) VALUES
 ('12', '01', '011', 11, 'Bochnia (gmina miejska)'), ('12', '01', '022', 22, 'Bochnia (gmina wiejska)'),
 ('12', '06', '052', 52, 'Liszki'), ('14', '12', '011', 11, 'Mińsk Mazowiecki');

-- Planning dictionaries.
INSERT INTO f_plan_type (plan_type_cd, plan_type_name) VALUES ('HOD', 'hodowla lasu'), ('UZ', 'użytkowanie lasu');
INSERT INTO v_unit (unit_cd, unit_short_name, unit_name) VALUES ('HA', 'ha', 'hektar'), ('M3', 'm3', 'metr sześcienny'),
 ('TSZT', 'tys.szt.', 'tysiąc sztuk');
INSERT INTO f_difficulty_dic (diff_cd, diff_name) VALUES ('1', 'łatwe'), ('2', 'średnie'), ('3', 'trudne');
