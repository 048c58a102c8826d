-- Schema of the program's database on PostgreSQL 15 + PostGIS (loaded by db/create.sh, then db/data.sql).
-- Written from what the code reads and writes: names unquoted (PostgreSQL folds them to lower case),
-- column types from the code's casts ((int)/GetInt32 -> integer, GetInt16 -> smallint, (double) -> double
-- precision, bool -> boolean), widths from the typed DataSets of part 018 where they give one.
-- Keys only where the code relies on them (codes looked up one by one, MAX+1 numbers, the F_PARCEL reference
-- that FormCommunity reports when a community is deleted).
-- The XML exchange tables (G_*, the hierarchy F_INSPECTORATE.. etc.) are in the "018 XML exchange" section below;
-- its work tables (TEMP_XML_*, TEMP_EXP_*) are made by the code itself.

SET client_min_messages = warning;

-----------------------------------------------------------------------------------------------------------------
-- Access-named functions the given SQL calls, with their Access meaning
-----------------------------------------------------------------------------------------------------------------

-- UCASE(s): upper case; NULL stays NULL.
CREATE OR REPLACE FUNCTION ucase(s text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT upper(s) $$;
-- LCASE(s): lower case.
CREATE OR REPLACE FUNCTION lcase(s text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT lower(s) $$;
-- MID(s, start[, length]): 1-based substring; a start past the end gives ''.
CREATE OR REPLACE FUNCTION mid(s text, start integer, len integer) RETURNS text LANGUAGE sql IMMUTABLE AS
$$ SELECT substr(s, start, len) $$;
CREATE OR REPLACE FUNCTION mid(s text, start integer) RETURNS text LANGUAGE sql IMMUTABLE AS
$$ SELECT substr(s, start) $$;
-- IIF(condition, a, b): a when the condition is true, else b (a NULL condition gives b, as in Access).
CREATE OR REPLACE FUNCTION iif(cond boolean, a anycompatible, b anycompatible) RETURNS anycompatible
LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN cond THEN a ELSE b END $$;
-- VAL(s): the number at the start of the text (spaces ignored, stops at the first character that cannot
-- continue a number), 0 when there is none; NULL stays NULL (Access raises an error there instead).
-- Example: VAL('12/3') = 12, VAL(' 1 2a') = 12, VAL('abc') = 0.
CREATE OR REPLACE FUNCTION val(s text) RETURNS double precision LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN s IS NULL THEN NULL ELSE coalesce(
    (SELECT (m[1])::double precision
       FROM regexp_match(regexp_replace(s, '[\s]', '', 'g'), '^([+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?)') AS m
      WHERE m IS NOT NULL), 0) END
$$;
CREATE OR REPLACE FUNCTION val(n double precision) RETURNS double precision LANGUAGE sql IMMUTABLE AS
$$ SELECT n $$;
-- ISNUMERIC(s): whether the text reads as a number (leading/trailing spaces allowed). Access returns -1/0;
-- here it is a boolean so that the given "AND ISNUMERIC(x)" stands as a condition.
CREATE OR REPLACE FUNCTION isnumeric(s text) RETURNS boolean LANGUAGE sql IMMUTABLE AS
$$ SELECT coalesce(s ~ '^\s*[+-]?(\d+[.,]?\d*|[.,]\d+)([eE][+-]?\d+)?\s*$', false) $$;
-- ROUND(x, n) on double precision (PostgreSQL has it for numeric only): rounds to n decimals, halves to
-- even as Access does.
CREATE OR REPLACE FUNCTION round(x double precision, n integer) RETURNS double precision LANGUAGE sql
IMMUTABLE AS $$ SELECT round(x * 10.0 ^ n) / 10.0 ^ n $$;

-----------------------------------------------------------------------------------------------------------------
-- Land register: counties, districts, municipalities, communities (obręby), parcels, land uses, owners
-----------------------------------------------------------------------------------------------------------------

CREATE TABLE f_county (
  county_cd varchar(2) NOT NULL PRIMARY KEY,
  county_nr integer,
  county_name varchar(100)
);

CREATE TABLE f_district (
  county_cd varchar(2) NOT NULL,
  district_cd varchar(2) NOT NULL,
  district_nr integer,
  district_name varchar(100),
  PRIMARY KEY (county_cd, district_cd)
);

CREATE TABLE f_municipality (
  county_cd varchar(2) NOT NULL,
  district_cd varchar(2) NOT NULL,
  municipality_cd varchar(3) NOT NULL,
  municipality_nr integer,
  municipality_name varchar(100),
  PRIMARY KEY (county_cd, district_cd, municipality_cd)
);

CREATE TABLE f_community (
  county_cd varchar(2) NOT NULL,
  district_cd varchar(2) NOT NULL,
  municipality_cd varchar(3) NOT NULL,
  community_cd varchar(4) NOT NULL,
  community_name varchar(100),
  community_nr integer,
  supervisor_addr_nr integer,
  PRIMARY KEY (county_cd, district_cd, municipality_cd, community_cd)
);

-- PARCEL_INT_NUM is taken as MAX+1 by the imports and the parcel editor.
CREATE TABLE f_parcel (
  parcel_int_num integer NOT NULL PRIMARY KEY,
  county_cd varchar(2),
  district_cd varchar(2),
  municipality_cd varchar(3),
  community_cd varchar(4),
  parcel_nr varchar(20),
  parcel_area double precision,
  ownership_cd varchar(9),
  land_use_cd varchar(9),
  land_register_nr varchar(50),
  reg_sheet_nr1 varchar(50),
  reg_sheet_nr2 varchar(50),
  parcel_value double precision,
  parcel_add_info varchar(255),
  dist_court_reg_nr varchar(50),
  -- FormCommunity tells "community used by a parcel" from this reference's error text (it names f_parcel).
  CONSTRAINT f_parcel_community_fk FOREIGN KEY (county_cd, district_cd, municipality_cd, community_cd)
    REFERENCES f_community (county_cd, district_cd, municipality_cd, community_cd)
);
CREATE INDEX f_parcel_codes_ix ON f_parcel (county_cd, district_cd, municipality_cd, community_cd);

-- SHAPE_NR is taken as MAX+1 per parcel by the imports.
CREATE TABLE f_parcel_land_use (
  parcel_int_num integer NOT NULL,
  shape_nr integer NOT NULL,
  area_use_cd varchar(10),
  soil_quality_cd varchar(10),
  land_use_area double precision,
  afforestation boolean DEFAULT false,
  PRIMARY KEY (parcel_int_num, shape_nr)
);

-- Stand (subarea) <-> parcel land use, with the part of the land use the stand takes. LARGE_TIMBER_VALUE (and the
-- same column of F_AROD_CUE) is an integer volume: the reports read it with (int) and DataTableReader.GetInt32.
CREATE TABLE f_arod_land_use (
  arodes_int_num integer NOT NULL,
  parcel_int_num integer NOT NULL,
  shape_nr integer NOT NULL,
  arod_land_use_area double precision,
  large_timber_value integer,
  PRIMARY KEY (arodes_int_num, parcel_int_num, shape_nr)
);
CREATE INDEX f_arod_land_use_parcel_ix ON f_arod_land_use (parcel_int_num, shape_nr);

-- Address book (a table despite its V_ name: the imports insert into it). ADDR_NR is taken as MAX+1.
-- ADDRESS_ROLE_FL is the role filter of the address picker; ADDR_GRP_FL 'OF' person / 'OP' institution.
CREATE TABLE v_address (
  addr_nr integer NOT NULL PRIMARY KEY,
  fr_addr_nr integer,
  name_1 varchar(255),
  name_2 varchar(255),
  street varchar(255),
  post_cd varchar(6),
  post varchar(100),
  place varchar(100),
  county_cd varchar(2),
  district_cd varchar(2),
  municipality_cd varchar(3),
  address_role_fl varchar(1),
  stat_info varchar(50),
  tax_nr varchar(30),
  add_info varchar(255),
  addr_grp_fl varchar(2)
);

-- Shares of owners in parcels (a table despite its V_ name). Numerator and denominator are double so that the
-- given check SUM(part_numerator/part_denominator) <> 1 divides as Access does (1/2 = 0.5, not 0).
-- SECOND_ADDR_NR is the spouse of a marriage share; CWD the kind of right from the land register.
CREATE TABLE v_parcel_participation (
  parcel_int_num integer NOT NULL,
  addr_nr integer,
  part_numerator double precision,
  part_denominator double precision,
  second_addr_nr integer,
  cwd varchar(10)
);
CREATE INDEX v_parcel_participation_ix ON v_parcel_participation (parcel_int_num);

-- Leases of parcel land uses (ParcelLeaseSqls; no screen uses them today).
CREATE TABLE f_lease (
  lease_id integer NOT NULL PRIMARY KEY,
  lease_cd varchar(3),
  addr_nr integer,
  lease_from timestamp,
  lease_to timestamp,
  lease_doc varchar(255),
  lease_desc varchar(255),
  ins_dat timestamp,
  ins_login varchar(50),
  upd_dat timestamp,
  upd_login varchar(50)
);
CREATE TABLE f_lease_detail (
  lease_id integer NOT NULL,
  parcel_int_num integer NOT NULL,
  shape_nr integer NOT NULL,
  lease_area double precision,
  lease_cost double precision
);

-- SWDE import messages: 003 writes FX_SWDE_LOG (the parcel register's SWDE error list reads it); 021 creates its
-- own FX_SWDE_ERROR.
CREATE TABLE fx_swde_log (
  createtime timestamp NOT NULL DEFAULT now(),
  session_id varchar(100),
  file_name varchar(255),
  object_type varchar(20),
  parcel_int_num integer,
  dze_idd varchar(100),
  description text
);

-----------------------------------------------------------------------------------------------------------------
-- Forest: the address tree (F_ARODES), subareas (stands) and their descriptions
-----------------------------------------------------------------------------------------------------------------

-- One row per level of the forest address: OBRĘB, L-CTWO, ODDZ, WYDZIEL, PODODDZ (and N-CTWO from the XML
-- exchange). ARODES_INT_NUM is taken as MAX+1. ADRESS_FOREST is the 25-character address, ORDER_KEY its sort key.
-- ADRESS_VALID 'T' keeps the row in the stand lists (ForesTaxFilteredArodesDS), so new rows get it by default.
-- TEMP_RAPORT (0/1) marks the stands of the "9999" report scope; the reports compare it with 1.
CREATE TABLE f_arodes (
  arodes_int_num integer NOT NULL PRIMARY KEY,
  adress_forest varchar(25),
  arodes_typ_cd varchar(9),
  order_key varchar(23),
  ins_dat timestamp,
  adress_valid varchar(1) DEFAULT 'T',
  temp_raport integer NOT NULL DEFAULT 0,
  temp_act_adress boolean,
  temp_avb_arod varchar(1),
  temp_avb_sample varchar(1),
  cont_area_int_num integer,
  gov_address varchar(20),
  guid varchar(50)
);
CREATE INDEX f_arodes_adress_ix ON f_arodes (adress_forest);

CREATE TABLE f_arodes_typ_dic (
  arodes_typ_cd varchar(9) NOT NULL PRIMARY KEY,
  arodes_typ_name varchar(50)
);

-- The stand description's head. Code widths as the dictionaries'.
CREATE TABLE f_subarea (
  arodes_int_num integer NOT NULL PRIMARY KEY,
  sub_area double precision,
  subarea_info varchar(255),
  accept_dat timestamp,
  check_dat timestamp,
  area_type_cd varchar(10),
  site_type_cd varchar(7),
  moisture_cd varchar(3),
  degradation_cd varchar(4),
  soil_subtype_cd varchar(6),
  soil_pec_cd varchar(5),
  relief_cd varchar(7),
  position_cd varchar(9),
  slope_cd varchar(7),
  exposure_cd varchar(2),
  veg_cover_cd varchar(4),
  plant_comm_cd varchar(12),
  stand_struct_cd varchar(7),
  forest_func_cd varchar(9),
  cause_cd varchar(12),
  damage_degree_cd varchar(2),
  dead_wood varchar(50),
  rotation_age integer,
  silviculture_cd varchar(9),
  accord_cd varchar(9),
  phase_cd varchar(9),
  reconstr_cd varchar(9),
  reconstr_period integer,
  control_unit_cd varchar(9),
  altitude_min integer,
  altitude_max integer
);

CREATE TABLE f_arod_category (
  arodes_int_num integer NOT NULL,
  prot_rank_order integer,
  prot_category_cd varchar(9)
);
CREATE TABLE f_arod_stand_pec (
  arodes_int_num integer NOT NULL,
  pec_rank_order integer,
  forest_pec_cd varchar(9)
);
CREATE TABLE f_arod_soil_spec (
  arodes_int_num integer NOT NULL,
  soil_rank_order integer,
  soil_species_cd varchar(6),
  soil_level_cd varchar(4)
);
-- Goal species; GOAL_TYPE_FL 'D' (stand-type rule, written by FormTD and the editor) or 'U'.
CREATE TABLE f_arod_goal (
  arodes_int_num integer NOT NULL,
  goal_type_fl varchar(1),
  goal_rank_order integer,
  species_cd varchar(9),
  goal_species_perc double precision
);
CREATE TABLE f_arod_storey (
  arodes_int_num integer NOT NULL,
  storey_rank_order integer,
  storey_cd varchar(8) NOT NULL,
  mixture_cd varchar(4),
  density_cd varchar(4),
  standdensity_index double precision,
  tree_stock_cd varchar(7),
  silv_quality_cd integer,
  location_cd varchar(2)
);
CREATE TABLE f_storey_species (
  arodes_int_num integer NOT NULL,
  storey_cd varchar(8) NOT NULL,
  species_rank_order integer,
  spec_stor_int_num integer,
  species_cd varchar(9),
  part_cd varchar(3),
  species_age integer,
  bhd integer,
  height integer,
  site_class_cd varchar(3),
  volume double precision,
  volume_temp double precision,
  techn_quality_cd integer,
  increment_current double precision,
  increment_current_area double precision
);
CREATE INDEX f_storey_species_ix ON f_storey_species (arodes_int_num, storey_cd);
CREATE TABLE f_arod_spec_pec (
  arodes_int_num integer,
  spec_stor_int_num integer,
  forest_pec_cd varchar(9)
);
-- Phenomena; NATURE_MON_FL holds 'T'/'N' as the stand editor writes it.
CREATE TABLE f_arod_phenomena (
  arodes_int_num integer NOT NULL,
  phen_rank_order integer,
  phenomena_cd varchar(8),
  location_cd varchar(2),
  species_cd varchar(9),
  plant_cd varchar(7),
  phen_num integer,
  phen_area double precision,
  nature_mon_fl varchar(1)
);
-- Special areas of a stand (the screens' name; the XML exchange's F_AROD_SPECIALAREA is the same thing).
CREATE TABLE f_arod_spec_area (
  arodes_int_num integer NOT NULL,
  arod_sparea_order integer,
  special_area_cd varchar(7),
  location_cd varchar(2),
  special_area double precision,
  special_area_num integer,
  special_area_year integer
);
CREATE TABLE f_species_sparea (
  arodes_int_num integer NOT NULL,
  arod_sparea_order integer,
  special_area_cd varchar(7),
  sp_rank_order integer,
  species_cd varchar(9),
  sp_age integer
);
-- Measures (cues); URGENCY 'T'/'N' as the editor writes it and the reports read it (one character).
CREATE TABLE f_arod_cue (
  arodes_int_num integer NOT NULL,
  cue_rank_order integer,
  measure_cd varchar(9),
  urgency varchar(1),
  cutting_area double precision,
  large_timber_perc integer,
  proc_area integer,
  large_timber_value integer,
  large_timber_value_net integer,
  site_nr integer,
  cutting_nr integer,
  const_area varchar(1)
);
CREATE TABLE f_arod_pest (
  arodes_int_num integer NOT NULL,
  pest_rank_order integer,
  pest_cd varchar(9)
);
CREATE TABLE f_arod_veg_cover (
  arodes_int_num integer NOT NULL,
  plant_rank_order integer,
  plant_cd varchar(7)
);
CREATE TABLE f_arod_prot_site (
  arodes_int_num integer NOT NULL,
  prot_site_order integer,
  prot_site_cd varchar(9),
  prot_site_state varchar(9)
);
-- Relascope / sample-plot measurements of a stand (TaxDescMeasureData).
CREATE TABLE f_arod_measure_data (
  arodes_int_num integer NOT NULL,
  area_id integer,
  species_cd varchar(9),
  area_order_nr integer,
  height double precision,
  qty integer,
  volume double precision
);

-- Checks of stand descriptions (TaxDescCheck).
CREATE TABLE f_error_head (
  arodes_int_num integer NOT NULL,
  control_date timestamp,
  control_result boolean
);
CREATE TABLE f_error_log (
  arodes_int_num integer NOT NULL,
  error_cd varchar(10)
);
-- WARNING_ERROR_FL: 'B' error / 'O' warning.
CREATE TABLE f_error_dic (
  error_cd varchar(10) NOT NULL PRIMARY KEY,
  warning_error_fl varchar(1),
  error_message varchar(255)
);

-----------------------------------------------------------------------------------------------------------------
-- Groups, quotas, natural values, stand-type rules
-----------------------------------------------------------------------------------------------------------------

-- Protection-area groups (FormGroupAreaList); INT_NUM is taken as MAX+1 by the editor.
CREATE TABLE f_land_protect (
  int_num integer NOT NULL PRIMARY KEY,
  protec_area_cd varchar(9),
  land_protect_name varchar(50),
  land_protect_area double precision,
  protect_int_num integer,
  prot_obj_num integer
);
-- Members of sets: SET_TYPE_FL 'K' = protection-area group (MY_INT_NUM = F_LAND_PROTECT.INT_NUM), 'P', 'O'.
CREATE TABLE f_set (
  set_int_num serial PRIMARY KEY,
  arodes_int_num integer,
  set_type_fl varchar(1),
  my_int_num integer
);
CREATE TABLE f_prot_area_dic (
  protec_area_cd varchar(9) NOT NULL PRIMARY KEY,
  protec_area_name varchar(100),
  protec_area_nr integer
);
-- Felling quotas per community (FormCommunityEtat).
CREATE TABLE f_etat (
  county_cd varchar(2) NOT NULL,
  district_cd varchar(2) NOT NULL,
  municipality_cd varchar(3) NOT NULL,
  community_cd varchar(4) NOT NULL,
  community_name varchar(100),
  etat_okw double precision,
  etat_pokw double precision,
  etat_wsk integer,
  etat_p integer,
  etat_poz integer,
  etat_max integer,
  PRIMARY KEY (county_cd, district_cd, municipality_cd, community_cd)
);
-- Natural values per community (FormEnvProtect).
CREATE TABLE f_env_protect (
  county_cd varchar(2) NOT NULL,
  district_cd varchar(2) NOT NULL,
  municipality_cd varchar(3) NOT NULL,
  community_cd varchar(4) NOT NULL,
  protec_area_cd varchar(9) NOT NULL,
  env_count integer,
  total_area double precision,
  pul_area double precision,
  forest_area double precision,
  nforest_area double precision,
  forest_area_p integer,
  nforest_area_p integer,
  PRIMARY KEY (county_cd, district_cd, municipality_cd, community_cd, protec_area_cd)
);
CREATE TABLE f_env_protect_dic (
  protec_area_cd varchar(9) NOT NULL PRIMARY KEY,
  protec_area_name varchar(100),
  protec_area_nr integer
);
-- Stand-type rules (FormTD): site type / moisture / degradation -> goal species.
CREATE TABLE f_env_condition (
  condition_nr integer NOT NULL,
  site_type_cd varchar(7),
  moisture_cd varchar(3),
  degradation_cd varchar(4)
);
CREATE TABLE f_forest_objective (
  condition_nr integer NOT NULL,
  species_cd varchar(9),
  obj_rank_order integer
);

-- Work tables of the final calculations step the reports read (nothing in the tree fills them).
CREATE TABLE temp_arodes_set (
  arodes_int_num integer,
  protec_area_cd varchar(9),
  land_protect_name varchar(50)
);
CREATE TABLE temp_arodes_cue (
  arodes_int_num integer,
  cue_rank_order integer,
  measure_cd varchar(9),
  parcel_int_num integer,
  shape_nr integer,
  cue_area_div double precision,
  large_timber_value integer,
  large_timber_value_net integer
);

-----------------------------------------------------------------------------------------------------------------
-- Parameters
-----------------------------------------------------------------------------------------------------------------

-- One row: the plan's validity years and the holding's name (report subtitles), land register state dates.
CREATE TABLE f_parameter (
  dbvalidityyearfrom integer,
  dbvalidityyearto integer,
  objectfullname varchar(255),
  ewid_state timestamp,
  last_update timestamp,
  taxation_year integer
);
CREATE TABLE f_global (
  obliczenia_data timestamp,
  aktualizacja_danych_data timestamp
);
-- User preferences kept in the database (005 UserPreferencesExt): key = property name, value = text.
CREATE TABLE v_parameter_ext (
  id varchar(255) NOT NULL PRIMARY KEY,
  val text
);

-----------------------------------------------------------------------------------------------------------------
-- Dictionaries (ForesTaxDictionariesDS, ForesTaxParcelDictionariesDS, ...): code, name, order number
-----------------------------------------------------------------------------------------------------------------

CREATE TABLE f_area_type_dic (
  area_type_cd varchar(10) NOT NULL PRIMARY KEY,
  area_type_name varchar(100),
  area_type_nr integer,
  area_use_cd varchar(10),
  group_category_nr integer,
  grp_category_name varchar(100),
  supergr_cat_name varchar(100),
  type_fl varchar(1)
);
CREATE TABLE f_prot_categ_dic (
  prot_category_cd varchar(9) NOT NULL PRIMARY KEY,
  prot_category_name varchar(100),
  prot_category_nr integer,
  prot_grp_cd varchar(9)
);
CREATE TABLE f_forest_pec_dic (forest_pec_cd varchar(9) NOT NULL PRIMARY KEY, forest_pec_name varchar(100), forest_pec_nr integer);
CREATE TABLE f_stand_struct_dic (stand_struct_cd varchar(7) NOT NULL PRIMARY KEY, stand_struct_name varchar(100), stand_struct_nr integer);
CREATE TABLE f_damage_degr_dic (damage_degree_cd varchar(2) NOT NULL PRIMARY KEY, damage_degree_name varchar(100), damage_degree_nr integer);
CREATE TABLE f_end_cause_dic (cause_cd varchar(12) NOT NULL PRIMARY KEY, cause_name varchar(100), cause_nr integer);
CREATE TABLE f_site_type_dic (site_type_cd varchar(7) NOT NULL PRIMARY KEY, site_type_name varchar(100), site_type_nr integer, site_type_grp_nr integer);
CREATE TABLE f_moistening_dic (moisture_cd varchar(3) NOT NULL PRIMARY KEY, moisture_name varchar(100), moisture_nr integer);
CREATE TABLE f_degradation_dic (degradation_cd varchar(4) NOT NULL PRIMARY KEY, degradation_name varchar(100), degradation_nr integer);
CREATE TABLE f_soil_subtype_dic (soil_subtype_cd varchar(6) NOT NULL PRIMARY KEY, soil_subtype_name varchar(100), soil_subtype_nr integer);
CREATE TABLE f_soil_pec_dic (soil_pec_cd varchar(5) NOT NULL PRIMARY KEY, soil_pec_name varchar(100), soil_pec_nr integer);
CREATE TABLE f_relief_dic (relief_cd varchar(7) NOT NULL PRIMARY KEY, relief_name varchar(100), relief_nr integer);
CREATE TABLE f_position_dic (position_cd varchar(9) NOT NULL PRIMARY KEY, position_name varchar(100), position_nr integer);
CREATE TABLE f_slope_dic (slope_cd varchar(7) NOT NULL PRIMARY KEY, slope_name varchar(100), slope_nr integer);
CREATE TABLE f_exposure_dic (exposure_cd varchar(2) NOT NULL PRIMARY KEY, exposure_name varchar(100), exposure_nr integer);
CREATE TABLE f_veg_cover_dic (veg_cover_cd varchar(4) NOT NULL PRIMARY KEY, veg_cover_name varchar(100), veg_cover_nr integer);
CREATE TABLE f_plant_comm_dic (plant_comm_cd varchar(12) NOT NULL PRIMARY KEY, plant_comm_name varchar(100), plant_comm_nr integer);
CREATE TABLE f_soil_level_dic (soil_level_cd varchar(4) NOT NULL PRIMARY KEY, soil_level_name varchar(100), soil_level_nr integer);
CREATE TABLE f_soil_species_dic (soil_species_cd varchar(6) NOT NULL PRIMARY KEY, soil_species_name varchar(100), soil_species_nr integer);
-- Tree and shrub species. BUL_SPECIES_NR numbers the species the editor offers; SHRUBTREE_FL 'D' tree / 'K'
-- shrub; ACT_TREE_GRP the species group of the growth functions (F_ACTUAL_FUNC_DIC.SPECIES_CD); AVG_CUT_AGE is
-- read with GetInt16.
CREATE TABLE f_tree_species (
  species_cd varchar(9) NOT NULL PRIMARY KEY,
  species_name varchar(100),
  latin_name varchar(100),
  species_num double precision,
  bul_species_nr integer,
  shrubtree_fl varchar(1),
  act_tree_grp varchar(9),
  volume_net_grp varchar(9),
  avg_cut_age smallint,
  valid_code varchar(1)
);
CREATE TABLE f_storey_dic (storey_cd varchar(8) NOT NULL PRIMARY KEY, storey_name varchar(100), storey_nr integer);
CREATE TABLE f_mixture_dic (mixture_cd varchar(4) NOT NULL PRIMARY KEY, mixture_name varchar(100), mixture_nr integer);
CREATE TABLE f_density_dic (density_cd varchar(4) NOT NULL PRIMARY KEY, density_name varchar(100), density_nr integer);
CREATE TABLE f_location_dic (location_cd varchar(2) NOT NULL PRIMARY KEY, location_name varchar(100), location_nr integer);
CREATE TABLE f_part_dic (part_cd varchar(3) NOT NULL PRIMARY KEY, part_name varchar(100), part_nr integer);
CREATE TABLE f_site_class_dic (site_class_cd varchar(3) NOT NULL PRIMARY KEY, site_class_name varchar(100), site_class_nr integer);
CREATE TABLE f_phenomena_dic (phenomena_cd varchar(8) NOT NULL PRIMARY KEY, phenomena_name varchar(100), phenomena_nr integer);
CREATE TABLE f_plant_dic (
  plant_cd varchar(7) NOT NULL PRIMARY KEY,
  plant_name varchar(100),
  plant_nr integer,
  red_book_cd varchar(4),
  status_cd varchar(8)
);
CREATE TABLE f_specialarea_dic (special_area_cd varchar(7) NOT NULL PRIMARY KEY, special_area_name varchar(100), special_area_nr integer);
-- Measures; MEASURE_NR is text (DataSet width 6).
CREATE TABLE f_measure (
  measure_cd varchar(9) NOT NULL PRIMARY KEY,
  measure_name varchar(100),
  measure_nr varchar(6),
  cost_centre_cd varchar(15),
  valid_code varchar(1)
);
CREATE TABLE f_soil_quality_dic (soil_quality_cd varchar(10) NOT NULL PRIMARY KEY, soil_quality_name varchar(100), soil_quality_nr integer);
CREATE TABLE f_area_use_dic (area_use_cd varchar(10) NOT NULL PRIMARY KEY, area_use_name varchar(100), area_use_nr integer);
CREATE TABLE f_tree_stock_dic (tree_stock_cd varchar(7) NOT NULL PRIMARY KEY, tree_stock_name varchar(100), tree_stock_nr integer);
CREATE TABLE f_silv_quality_dic (silv_quality_cd integer NOT NULL PRIMARY KEY, silv_quality_name varchar(100));
CREATE TABLE f_techn_qual_dic (techn_quality_cd integer NOT NULL PRIMARY KEY, techn_quality_name varchar(100));
CREATE TABLE f_ownership_dic (ownership_cd varchar(9) NOT NULL PRIMARY KEY, ownership_name varchar(100), ownership_nr integer);
CREATE TABLE f_land_use_pl_dic (land_use_cd varchar(9) NOT NULL PRIMARY KEY, land_use_name varchar(100));

-- Growth functions (Gompertz curves) per species group and site class; HEIGH_VOLUME_FL 'H' height, 'V' volume,
-- 'S'; the age range is read with GetInt16.
CREATE TABLE f_actual_func_dic (
  species_cd varchar(9) NOT NULL,
  site_class_cd varchar(3) NOT NULL,
  heigh_volume_fl varchar(1) NOT NULL,
  a_factor double precision,
  b_factor double precision,
  c_factor double precision,
  d_factor double precision,
  min_species_age smallint,
  max_species_age smallint
);
-- Form-height table of the relascope measurement: species, height H, form factor FA.
CREATE TABLE f_fa (
  species_cd varchar(9) NOT NULL,
  h double precision,
  fa double precision
);

-- Planning dictionaries (ForesTaxDesignPerformDS).
CREATE TABLE f_plan_type (plan_type_cd varchar(9) NOT NULL PRIMARY KEY, plan_type_name varchar(100));
CREATE TABLE f_activity (
  activity_cd varchar(9) NOT NULL PRIMARY KEY, activity_name varchar(100), unit_cd varchar(4),
  category_cd varchar(10), wage_cd varchar(10), ref_cd varchar(5)
);
CREATE TABLE v_unit (unit_cd varchar(4) NOT NULL PRIMARY KEY, unit_short_name varchar(9), unit_name varchar(100));
CREATE TABLE f_difficulty_dic (diff_cd varchar(5) NOT NULL PRIMARY KEY, diff_name varchar(100));
CREATE TABLE c_plan_grp (
  cs_plan_grp_cd varchar(12) NOT NULL PRIMARY KEY, cs_plan_grp_name varchar(100), unit_cd varchar(4),
  pur_price double precision, sale_price double precision
);
CREATE TABLE f_spacing_dic (spacing_cd varchar(11) NOT NULL PRIMARY KEY, spacing_name varchar(100), w1 double precision, w2 double precision);
CREATE TABLE f_plan_default_cost (
  plan_year integer, adress_forest varchar(25), plan_type_cd varchar(9), measure_cd varchar(9),
  unit_cd varchar(4), diff_cd varchar(5), unit_cost double precision
);
-- Hours per unit of an activity at a difficulty (FormActivityWorkAmntEditor).
CREATE TABLE p_accord_table (activity_cd varchar(9) NOT NULL, diff_cd varchar(5) NOT NULL, hours_per_unit double precision,
  PRIMARY KEY (activity_cd, diff_cd));

-----------------------------------------------------------------------------------------------------------------
-- Tables of the copy between databases (018 ArodesParcelRelationDBCopy, VAddressDBCopy, ArodesRelationDBClone)
-----------------------------------------------------------------------------------------------------------------

-- Forest-range number of the database (ArodesRelationDBClone writes it). One row.
CREATE TABLE v_parameter (
  fr_nr varchar(25)
);

-----------------------------------------------------------------------------------------------------------------
-- Views the reports read
-----------------------------------------------------------------------------------------------------------------

-- The ruling (dominant) species of a stand: the first species (SPECIES_RANK_ORDER = 1) of the first storey
-- (STOREY_RANK_ORDER = 1). One row per stand; the reports join it to F_SUBAREA on ARODES_INT_NUM.
CREATE VIEW view_arod_storey_rule_species AS
SELECT fas.arodes_int_num, fas.storey_cd, fss.species_cd, fss.species_age, fss.site_class_cd, fss.part_cd,
       fss.bhd, fss.height, fss.volume
  FROM f_arod_storey fas
  JOIN f_storey_species fss ON fss.arodes_int_num = fas.arodes_int_num AND fss.storey_cd = fas.storey_cd
 WHERE fas.storey_rank_order = 1 AND fss.species_rank_order = 1;

-- The ruling goal species of a stand: its first goal species (GOAL_RANK_ORDER = 1). One row per stand.
CREATE VIEW view_arod_goal_rule_species AS
SELECT fag.arodes_int_num, fag.species_cd, fag.goal_type_fl
  FROM f_arod_goal fag
 WHERE fag.goal_rank_order = 1;

-- Stands designated for pre-final (intermediate) cuttings: those with a measure CP-P, TW or TP, the same
-- measures whose volume PRebReport sums. One row per stand.
CREATE VIEW view_preb_fl AS
SELECT DISTINCT fac.arodes_int_num
  FROM f_arod_cue fac
 WHERE fac.measure_cd IN ('CP-P', 'TW', 'TP');

-- Stands with the land register place of the land uses they lie on and the land use's AFFORESTATION flag
-- (PRebReport filters on VALU.county_cd.. community_cd and VALU.AFFORESTATION). _LS keeps stands on forest area
-- types (F_AREA_TYPE_DIC.TYPE_FL 'L'), _NLS those on non-forest ones (TYPE_FL 'N').
CREATE VIEW view_arod_land_use AS
SELECT DISTINCT falu.arodes_int_num, fp.county_cd, fp.district_cd, fp.municipality_cd, fp.community_cd,
       fplu.afforestation
  FROM f_arod_land_use falu
  JOIN f_parcel_land_use fplu ON fplu.parcel_int_num = falu.parcel_int_num AND fplu.shape_nr = falu.shape_nr
  JOIN f_parcel fp ON fp.parcel_int_num = falu.parcel_int_num;

CREATE VIEW view_arod_land_use_ls AS
SELECT valu.* FROM view_arod_land_use valu
  JOIN f_subarea fs ON fs.arodes_int_num = valu.arodes_int_num
  JOIN f_area_type_dic fatd ON fatd.area_type_cd = fs.area_type_cd
 WHERE fatd.type_fl = 'L';

CREATE VIEW view_arod_land_use_nls AS
SELECT valu.* FROM view_arod_land_use valu
  JOIN f_subarea fs ON fs.arodes_int_num = valu.arodes_int_num
  JOIN f_area_type_dic fatd ON fatd.area_type_cd = fs.area_type_cd
 WHERE fatd.type_fl = 'N';

-- 003/008/021 imports: the GML import (008 ParcelParticipationSubOwner) writes an owner's status, the group whose
-- sub-owner the row is (its addr_nr) and the share in percent.
ALTER TABLE v_parcel_participation ADD COLUMN status_owner_cd varchar(20), ADD COLUMN sub_owner_cd varchar(20),
  ADD COLUMN part_percent double precision;

-----------------------------------------------------------------------------------------------------------------
-- 018 XML exchange: tables and columns the XML exchange of part 018 (XmlImportExport: ImportXML, ExportXML,
-- UpdateFSet) reads and writes, taken from its XML<->column maps (XmlImportExport.Mappings.cs): T -> varchar, N -> integer
-- for *_ID/_NR/_NUM/_ORDER/AGE/_CD, else double precision, L -> boolean, G -> geometry (SRID 2180). Its work tables
-- (TEMP_*) are made by the code itself. F_AROD_SPECIALAREA and F_PROTECT_CATEGORY are the XML's names of
-- F_AROD_SPEC_AREA and F_PROT_CATEG_DIC (views over them).
-----------------------------------------------------------------------------------------------------------------
ALTER TABLE f_area_type_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_degradation_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_density_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_end_cause_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS forest_pec_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS silviculture_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS prot_category_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS altitude_max double precision;
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS growth_area_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS altitude_min double precision;
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS soil_subtype_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS damage_zone_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS moistury_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS exposure_cd varchar(50);
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS arodes_int_num integer;
ALTER TABLE f_env_condition ADD COLUMN IF NOT EXISTS obje_typ_fl varchar(1);
ALTER TABLE f_exposure_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_forest_objective ADD COLUMN IF NOT EXISTS arodes_int_num integer;
ALTER TABLE f_forest_objective ADD COLUMN IF NOT EXISTS obje_typ_fl varchar(1);
ALTER TABLE f_forest_objective ADD COLUMN IF NOT EXISTS obje_species_perc double precision;
ALTER TABLE f_forest_pec_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_location_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_mixture_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_moistening_dic ADD COLUMN IF NOT EXISTS moistury_cd varchar(20);
ALTER TABLE f_moistening_dic ADD COLUMN IF NOT EXISTS moistury_name varchar(100);
ALTER TABLE f_moistening_dic ADD COLUMN IF NOT EXISTS moistury_nr integer;
ALTER TABLE f_moistening_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_part_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_phenomena_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_plant_comm_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_plant_dic ADD COLUMN IF NOT EXISTS natura_fl varchar(1);
ALTER TABLE f_plant_dic ADD COLUMN IF NOT EXISTS strefa_fl varchar(1);
ALTER TABLE f_plant_dic ADD COLUMN IF NOT EXISTS prior_fl varchar(1);
ALTER TABLE f_plant_dic ADD COLUMN IF NOT EXISTS bul_plant_nr integer;
ALTER TABLE f_plant_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_position_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_prot_categ_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_prot_area_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_relief_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_silv_quality_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_site_class_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_site_type_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_slope_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_soil_level_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_soil_pec_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_soil_species_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_soil_subtype_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_specialarea_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_stand_struct_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_storey_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_techn_qual_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS bot_species varchar(20);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS bot_genus varchar(20);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS fomatree_grp varchar(20);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS bot_name varchar(100);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS wood_kind_fl varchar(1);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS height_grp varchar(20);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS volume_grp varchar(20);
ALTER TABLE f_tree_species ADD COLUMN IF NOT EXISTS worth_grp varchar(20);
ALTER TABLE f_tree_stock_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);
ALTER TABLE f_veg_cover_dic ADD COLUMN IF NOT EXISTS valid_code varchar(1);

CREATE TABLE IF NOT EXISTS f_accordance_dic (
  accord_cd varchar(20),
  accord_name varchar(100),
  accord_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_actual_function (
  site_class_cd varchar(50),
  species_cd varchar(50),
  min_species_age integer,
  max_species_age integer,
  a_factor double precision,
  b_factor double precision,
  c_factor double precision,
  d_factor double precision,
  height_volume_fl varchar(1)
);

CREATE TABLE IF NOT EXISTS f_compartment (
  arodes_int_num integer,
  compartment_cd varchar(50)
);

CREATE TABLE IF NOT EXISTS f_control_unit_management_type_dic (
  management_type_cd varchar(20),
  management_name varchar(100),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_cutting_age (
  species_cd varchar(50),
  damage_zone_cd varchar(50),
  site_type_cd varchar(50),
  moistury_cd varchar(50),
  degradation_cd varchar(50),
  forest_pec_cd varchar(50),
  prot_category_cd varchar(50),
  silviculture_cd varchar(50),
  cutting_age integer,
  soil_pec_cd varchar(50),
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS f_damage_dic (
  damage_kind_cd varchar(20),
  damage_kind_name varchar(100),
  damage_kind_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_damage_zone_dic (
  damage_zone_cd varchar(20),
  damage_zone_name varchar(100),
  damage_zone_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_dead_wood (
  species_cd varchar(50),
  dead_type_cd varchar(50),
  diameter double precision,
  height double precision,
  forest_district_nr integer,
  sample_nr integer,
  int_num serial
);

CREATE TABLE IF NOT EXISTS f_dead_wood_type_dic (
  dead_type_cd varchar(20),
  dead_type_name varchar(100),
  dead_type_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_env_condit_soil (
  soil_rank_order integer,
  soil_level_cd varchar(50),
  soil_species_cd varchar(50),
  arodes_int_num integer,
  condition_nr integer,
  obje_typ_fl varchar(1)
);

CREATE TABLE IF NOT EXISTS f_foreign_spec (
  species_cd varchar(50),
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS f_forest_district (
  arodes_int_num integer,
  forest_dist_cd varchar(50),
  forest_dist_name varchar(100)
);

CREATE TABLE IF NOT EXISTS f_forest_func_dic (
  forest_func_cd varchar(20),
  forest_func_name varchar(100),
  forest_func_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_forest_range (
  arodes_int_num integer,
  forest_range_name varchar(100)
);

CREATE TABLE IF NOT EXISTS f_group_category (
  area_type_cd varchar(20),
  category_cd varchar(20),
  category_name varchar(100),
  area_use_cd varchar(20),
  group_category_nr integer,
  grp_category_name varchar(100),
  supergr_cat_name varchar(100),
  type_fl varchar(1),
  kind_calc_area varchar(20),
  kind_calc_forest varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_growth_area (
  growth_cd varchar(20),
  growth_distr_name varchar(100),
  growth_region_name varchar(100),
  valid_code varchar(1),
  int_num integer
);

CREATE TABLE IF NOT EXISTS f_growth_phase_dic (
  phase_cd varchar(20),
  phase_name varchar(100),
  phase_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_hcvf_dic (
  hcvf_cd varchar(20),
  hcvf_name varchar(100),
  hcvf_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_inspectorate (
  arodes_int_num integer,
  inspectorate_nr integer,
  inspectorate_cd varchar(50),
  inspectorate_name varchar(100)
);

CREATE TABLE IF NOT EXISTS f_pest_dic (
  pest_cd varchar(20),
  pest_name varchar(100),
  pest_nr integer,
  pest_latin_name varchar(100),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_prot_site_dic (
  prot_site_cd varchar(20),
  prot_site_name varchar(100),
  prot_site_prior varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_random_sample (
  forest_district_nr integer,
  sample_nr integer,
  arodes_int_num integer,
  sample_size double precision,
  slope_pre_cent double precision,
  mand_dead_wood_fl integer,
  addit_dead_wood_fl integer,
  strat_grp_t integer,
  estimator_nr integer,
  sample_size_inner double precision
);

CREATE TABLE IF NOT EXISTS f_reconstruction_dic (
  reconstr_cd varchar(20),
  reconstr_name varchar(100),
  reconstr_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_restock_period (
  silviculture_cd varchar(50),
  avg_period double precision,
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS f_sample_record (
  species_cd varchar(50),
  breast_height double precision,
  tree_height double precision,
  tree_age integer,
  storey_nr integer,
  forest_district_nr integer,
  sample_nr integer,
  sample_record_nr integer
);

CREATE TABLE IF NOT EXISTS f_seed_region (
  seed_region_cd varchar(20),
  seed_region_name varchar(100)
);

CREATE TABLE IF NOT EXISTS f_silviculture_conf (
  restock_perc double precision,
  measure_perc double precision,
  arodes_int_num integer,
  measure_cd varchar(9)
);

CREATE TABLE IF NOT EXISTS f_silviculture_dic (
  silviculture_cd varchar(20),
  silviculture_name varchar(100),
  silviculture_nr integer,
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS f_taxator (
  estimator_nr integer,
  name1 varchar(50),
  name2 varchar(50)
);

CREATE TABLE IF NOT EXISTS f_test_sample (
  sample_nr integer,
  forest_district_nr integer,
  test_sample_size double precision,
  slope_pre_cent double precision,
  test_sampl_size_in double precision,
  test_slope_per double precision
);

CREATE TABLE IF NOT EXISTS f_test_sample_rec (
  forest_district_nr integer,
  sample_nr integer,
  test_sample_rec_nr integer,
  storey_nr integer,
  test_breast_height double precision,
  test_tree_height double precision,
  species_cd varchar(9),
  test_tree_age integer
);

CREATE TABLE IF NOT EXISTS f_thinning (
  t_t_netto double precision,
  t_t_brutto double precision,
  t_c_netto double precision,
  t_c_brutto double precision,
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS gc_comp_lab (
  comp_lab_geom geometry(Geometry, 2180),
  arodes_int_num integer,
  comp_lab_num varchar(6)
);

CREATE TABLE IF NOT EXISTS gc_infra_line_lab (
  line_lab_id integer,
  infra_line_id integer,
  angle double precision,
  line_lab varchar(50),
  line_lab_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS gc_road_lab (
  road_lab_id integer,
  road_id integer,
  angle double precision,
  road_lab varchar(50),
  road_lab_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS gc_sub_lab (
  sub_lab_geom geometry(Geometry, 2180),
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS gc_water_lab (
  water_lab_id integer,
  water_id integer,
  angle double precision,
  water_lab varchar(50),
  water_lab_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_border_pnt (
  border_pnt_id integer,
  border_pnt_nr varchar(50),
  method_cd varchar(50),
  border_pnt_stab varchar(50),
  height double precision,
  border_pnt_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_building (
  building_id integer,
  building_cd varchar(50),
  inv_nr varchar(50),
  building_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_building_dic (
  building_cd varchar(20),
  building_desc varchar(20),
  map_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_community (
  county_cd varchar(2),
  district_cd varchar(2),
  municipality_cd varchar(3),
  community_cd varchar(4),
  community_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_compartment (
  arodes_int_num integer,
  compartment_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_cutting_area (
  arodes_int_num integer,
  site_nr integer,
  cutting_area_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_cut_direction (
  cut_direction_id integer,
  forest_belt_nr integer,
  cut_direction_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_fire_border (
  fire_border_id integer,
  fire_int_num integer,
  fire_border_geom geometry(Geometry, 2180),
  inspectorate_nr integer
);

CREATE TABLE IF NOT EXISTS g_fire_oper_zone (
  fire_op_zone_id integer,
  fire_op_zone_desc varchar(100),
  radio_call varchar(50),
  telephon_nr varchar(50),
  office_locality varchar(50),
  office_poste_code varchar(50),
  office_poste varchar(50),
  office_street varchar(50),
  office_nr integer,
  number_cars double precision,
  fire_op_zone_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_fire_origin (
  fire_origin_id integer,
  fire_int_num integer,
  fire_origin_geom geometry(Geometry, 2180),
  inspectorate_nr integer
);

CREATE TABLE IF NOT EXISTS g_forest_district (
  arodes_int_num integer,
  forest_dist_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_forest_range (
  arodes_int_num integer,
  forest_range_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_forest_range_dom (
  range_dom_id integer,
  arodes_int_num integer,
  range_dom_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_growth_area (
  growth_cd varchar(50),
  growth_area_geom geometry(Geometry, 2180)
);

-- HUNT_CIRCUIT_ID and LAND_PROTECT_ID (below) are numbered here: the XML import does not carry them, and
-- UpdateFSet links stands by them.
CREATE TABLE IF NOT EXISTS g_hunt_circuit (
  hunt_circuit_name varchar(100),
  hunt_circuit_geom geometry(Geometry, 2180),
  hunt_circuit_id serial
);

CREATE TABLE IF NOT EXISTS g_infra_line (
  infra_line_id integer,
  infra_line_cd varchar(50),
  infra_line_width double precision,
  infra_line_geom geometry(Geometry, 2180),
  infra_line_name_id integer,
  inv_nr varchar(50)
);

CREATE TABLE IF NOT EXISTS g_infra_line_adr (
  infra_line_id integer,
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS g_infra_line_dic (
  infra_line_cd varchar(20),
  infra_line_desc varchar(20),
  map_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_infra_line_name (
  infra_line_name_id integer,
  infra_line_name varchar(100)
);

CREATE TABLE IF NOT EXISTS g_infra_obj_dic (
  infra_obj_cd varchar(20),
  infra_obj_desc varchar(20),
  map_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_infra_obj_name (
  infra_obj_name_id integer,
  infra_obj_name varchar(100)
);

CREATE TABLE IF NOT EXISTS g_infra_pnt (
  infra_pnt_id integer,
  infra_obj_cd varchar(50),
  inv_nr varchar(50),
  infra_pnt_geom geometry(Geometry, 2180),
  infra_obj_name_id integer
);

CREATE TABLE IF NOT EXISTS g_infra_poly (
  infra_poly_id integer,
  infra_obj_cd varchar(50),
  inv_nr varchar(50),
  infra_poly_geom geometry(Geometry, 2180),
  infra_obj_name_id integer
);

CREATE TABLE IF NOT EXISTS g_inspectorate (
  arodes_int_num integer,
  inspectorate_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_inspectorate_dom (
  inspect_dom_id integer,
  arodes_int_num integer,
  inspect_dom_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_land_protect (
  land_protect_cd varchar(50),
  land_protect_name varchar(100),
  land_protect_geom geometry(Geometry, 2180),
  land_protect_id serial
);

CREATE TABLE IF NOT EXISTS g_land_protect_dic (
  land_protect_cd varchar(20),
  land_protect_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_method_dic (
  method_cd varchar(20),
  method_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_micro_reg (
  micro_reg_cd varchar(50),
  micro_reg_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_parcel (
  parcel_int_num integer,
  parcel_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_parcel_land_use (
  parcel_int_num integer,
  shape_nr integer,
  land_use_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_phenom_pnt (
  phen_rank_order integer,
  phenom_pnt_geom geometry(Geometry, 2180),
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS g_phenom_poly (
  phen_rank_order integer,
  phenom_poly_geom geometry(Geometry, 2180),
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS g_random_sample (
  sample_int_num integer,
  forest_district_nr integer,
  sample_nr integer,
  random_sample_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_region (
  arodes_int_num integer,
  region_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_region_dom (
  region_dom_id integer,
  arodes_int_num integer,
  region_dom_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_road (
  road_id integer,
  road_cd varchar(50),
  road_width double precision,
  fire_road_nr varchar(50),
  road_geom geometry(Geometry, 2180),
  road_name_id integer,
  inv_nr varchar(50)
);

CREATE TABLE IF NOT EXISTS g_road_adr (
  road_id integer,
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS g_road_dic (
  road_cd varchar(20),
  road_desc varchar(20),
  map_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_road_name (
  road_name_id integer,
  road_name varchar(100)
);

CREATE TABLE IF NOT EXISTS g_site_type (
  site_type_id integer,
  degradation_cd varchar(50),
  site_type_cd varchar(50),
  soil_subtype_cd varchar(50),
  moisture_cd varchar(50),
  site_type_geom geometry(Geometry, 2180),
  arable_formerly varchar(50),
  forest_type_cd varchar(50),
  geol_depos varchar(50),
  soil_species varchar(50)
);

CREATE TABLE IF NOT EXISTS g_site_type_det (
  site_type_det_id integer,
  site_type_cd varchar(50),
  moisture_cd varchar(50),
  site_type_id integer,
  site_type_perc double precision
);

CREATE TABLE IF NOT EXISTS g_special_area (
  arod_sparea_order integer,
  special_area_geom geometry(Geometry, 2180),
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS g_subarea (
  subarea_geom geometry(Geometry, 2180),
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS g_tour_route (
  tour_route_id integer,
  tour_route_cd varchar(50),
  tour_route_name varchar(100),
  tour_route_geom geometry(Geometry, 2180)
);

CREATE TABLE IF NOT EXISTS g_tour_route_dic (
  tour_route_cd varchar(20),
  tour_route_desc varchar(20),
  map_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_water (
  water_id integer,
  water_cd varchar(50),
  water_width double precision,
  inv_nr varchar(50),
  water_geom geometry(Geometry, 2180),
  water_name_id integer
);

CREATE TABLE IF NOT EXISTS g_water_adr (
  water_id integer,
  arodes_int_num integer
);

CREATE TABLE IF NOT EXISTS g_water_dic (
  water_cd varchar(20),
  water_desc varchar(20),
  map_desc varchar(20),
  valid_code varchar(1)
);

CREATE TABLE IF NOT EXISTS g_water_name (
  water_name_id integer,
  water_name varchar(100)
);

CREATE TABLE IF NOT EXISTS i_inv (
  int_num integer,
  inv_name varchar(50),
  inv_nr varchar(12)
);
CREATE OR REPLACE VIEW f_arod_specialarea AS SELECT * FROM f_arod_spec_area;
CREATE OR REPLACE VIEW f_protect_category AS SELECT * FROM f_prot_categ_dic;
-- F_MOISTENING_DIC: the screens read MOISTURE_*, the XML exchange MOISTURY_*; each write keeps both alike.
CREATE OR REPLACE FUNCTION f_moistening_dic_sync() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF TG_OP = 'UPDATE' AND NEW.moistury_cd IS DISTINCT FROM OLD.moistury_cd THEN NEW.moisture_cd := NEW.moistury_cd; END IF;
  IF TG_OP = 'UPDATE' AND NEW.moistury_name IS DISTINCT FROM OLD.moistury_name THEN NEW.moisture_name := NEW.moistury_name; END IF;
  IF TG_OP = 'UPDATE' AND NEW.moistury_nr IS DISTINCT FROM OLD.moistury_nr THEN NEW.moisture_nr := NEW.moistury_nr; END IF;
  NEW.moisture_cd := coalesce(NEW.moisture_cd, NEW.moistury_cd); NEW.moistury_cd := NEW.moisture_cd;
  NEW.moisture_name := coalesce(NEW.moisture_name, NEW.moistury_name); NEW.moistury_name := NEW.moisture_name;
  NEW.moisture_nr := coalesce(NEW.moisture_nr, NEW.moistury_nr); NEW.moistury_nr := NEW.moisture_nr;
  RETURN NEW;
END $$;
CREATE TRIGGER f_moistening_dic_sync BEFORE INSERT OR UPDATE ON f_moistening_dic FOR EACH ROW EXECUTE FUNCTION f_moistening_dic_sync();
-- F_LAND_PROTECT: UpdateFSet fills it from G_LAND_PROTECT by PROTECT_INT_NUM only; the row's INT_NUM (the number the
-- screens and F_SET use) is then that same number.
CREATE OR REPLACE FUNCTION f_land_protect_int_num() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN NEW.int_num := coalesce(NEW.int_num, NEW.protect_int_num); RETURN NEW; END $$;
CREATE TRIGGER f_land_protect_int_num BEFORE INSERT ON f_land_protect FOR EACH ROW EXECUTE FUNCTION f_land_protect_int_num();

-----------------------------------------------------------------------------------------------------------------
-- Relation metadata read by 018's copy between databases (ArodesParcelRelationDBCopy through
-- TableRelationDataSet, ArodesRelationDBClone). Tables (the code only reads them), with the rows for this schema.
-- Names are upper case: the code compares them with "F_ARODES"/"F_PARCEL" and with upper-cased field names.
-----------------------------------------------------------------------------------------------------------------

-- Tables hanging on a stand: each is selected as "TABLE, PARENT ... WHERE JOIN_EXPRESSION AND <stand filter>"
-- (the parent chain is followed up to F_ARODES), deleted in descending and copied in ascending RELATION_ORDER.
-- IS_SELF_GROUP 1 asks for DISTINCT; ADDR_NR_FIELDS lists V_ADDRESS numbers to copy along.
-- Reading taken: every stand table hangs directly on F_ARODES by ARODES_INT_NUM.
CREATE TABLE v_arodes_table_relation (
  table_name varchar(50) NOT NULL,
  parent_table_name varchar(50),
  join_expression varchar(255),
  relation_order integer,
  is_self_group integer,
  addr_nr_fields varchar(255)
);
INSERT INTO v_arodes_table_relation VALUES
 ('F_SUBAREA', 'F_ARODES', 'F_SUBAREA.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 1, 0, NULL),
 ('F_AROD_CATEGORY', 'F_ARODES', 'F_AROD_CATEGORY.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_STAND_PEC', 'F_ARODES', 'F_AROD_STAND_PEC.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_SOIL_SPEC', 'F_ARODES', 'F_AROD_SOIL_SPEC.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_GOAL', 'F_ARODES', 'F_AROD_GOAL.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_STOREY', 'F_ARODES', 'F_AROD_STOREY.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_STOREY_SPECIES', 'F_ARODES', 'F_STOREY_SPECIES.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 3, 0, NULL),
 ('F_AROD_SPEC_PEC', 'F_ARODES', 'F_AROD_SPEC_PEC.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 4, 0, NULL),
 ('F_AROD_PHENOMENA', 'F_ARODES', 'F_AROD_PHENOMENA.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_SPEC_AREA', 'F_ARODES', 'F_AROD_SPEC_AREA.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_SPECIES_SPAREA', 'F_ARODES', 'F_SPECIES_SPAREA.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 3, 0, NULL),
 ('F_AROD_CUE', 'F_ARODES', 'F_AROD_CUE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_PEST', 'F_ARODES', 'F_AROD_PEST.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_VEG_COVER', 'F_ARODES', 'F_AROD_VEG_COVER.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_PROT_SITE', 'F_ARODES', 'F_AROD_PROT_SITE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_MEASURE_DATA', 'F_ARODES', 'F_AROD_MEASURE_DATA.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_AROD_LAND_USE', 'F_ARODES', 'F_AROD_LAND_USE.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_ERROR_HEAD', 'F_ARODES', 'F_ERROR_HEAD.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL),
 ('F_ERROR_LOG', 'F_ARODES', 'F_ERROR_LOG.ARODES_INT_NUM = F_ARODES.ARODES_INT_NUM', 2, 0, NULL);

-- Tables hanging on a parcel (same use, followed up to F_PARCEL); owners' address numbers are copied along.
CREATE TABLE v_parcel_table_relation (
  table_name varchar(50) NOT NULL,
  parent_table_name varchar(50),
  join_expression varchar(255),
  relation_order integer,
  is_self_group integer,
  addr_nr_fields varchar(255)
);
INSERT INTO v_parcel_table_relation VALUES
 ('F_PARCEL_LAND_USE', 'F_PARCEL', 'F_PARCEL_LAND_USE.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM', 1, 0, NULL),
 ('V_PARCEL_PARTICIPATION', 'F_PARCEL', 'V_PARCEL_PARTICIPATION.PARCEL_INT_NUM = F_PARCEL.PARCEL_INT_NUM', 1, 0,
  'ADDR_NR,SECOND_ADDR_NR');

-- Dictionaries whose missing rows are copied (matched on PRIMARY_KEY_FIELDS, comma-separated).
CREATE TABLE v_dictionary_table_relation (
  table_name varchar(50) NOT NULL,
  parent_table_name varchar(50),
  relation_order integer,
  primary_key_fields varchar(255),
  addr_nr_fields varchar(255)
);
INSERT INTO v_dictionary_table_relation VALUES
 ('F_AREA_USE_DIC', NULL, 1, 'AREA_USE_CD', NULL), ('F_SOIL_QUALITY_DIC', NULL, 1, 'SOIL_QUALITY_CD', NULL),
 ('F_OWNERSHIP_DIC', NULL, 1, 'OWNERSHIP_CD', NULL), ('F_AREA_TYPE_DIC', NULL, 1, 'AREA_TYPE_CD', NULL),
 ('F_SITE_TYPE_DIC', NULL, 1, 'SITE_TYPE_CD', NULL), ('F_MOISTENING_DIC', NULL, 1, 'MOISTURE_CD', NULL),
 ('F_DEGRADATION_DIC', NULL, 1, 'DEGRADATION_CD', NULL), ('F_TREE_SPECIES', NULL, 1, 'SPECIES_CD', NULL),
 ('F_STOREY_DIC', NULL, 1, 'STOREY_CD', NULL), ('F_PART_DIC', NULL, 1, 'PART_CD', NULL),
 ('F_SITE_CLASS_DIC', NULL, 1, 'SITE_CLASS_CD', NULL), ('F_MEASURE', NULL, 1, 'MEASURE_CD', NULL),
 ('F_PROT_CATEG_DIC', NULL, 1, 'PROT_CATEGORY_CD', NULL), ('F_PHENOMENA_DIC', NULL, 1, 'PHENOMENA_CD', NULL),
 ('F_SPECIALAREA_DIC', NULL, 1, 'SPECIAL_AREA_CD', NULL), ('F_PLANT_DIC', NULL, 1, 'PLANT_CD', NULL);

-- Key fields renumbered (MAX+1) on copy, and the fields of other tables that refer to them.
CREATE TABLE v_table_field_key_relation (
  primary_key_table varchar(50) NOT NULL,
  primary_key_field varchar(50) NOT NULL,
  foreign_key_table varchar(50),
  foreign_key_field varchar(50)
);
INSERT INTO v_table_field_key_relation
SELECT 'F_ARODES', 'ARODES_INT_NUM', table_name, 'ARODES_INT_NUM' FROM v_arodes_table_relation;
INSERT INTO v_table_field_key_relation VALUES
 ('F_PARCEL', 'PARCEL_INT_NUM', 'F_PARCEL_LAND_USE', 'PARCEL_INT_NUM'),
 ('F_PARCEL', 'PARCEL_INT_NUM', 'V_PARCEL_PARTICIPATION', 'PARCEL_INT_NUM'),
 ('F_PARCEL', 'PARCEL_INT_NUM', 'F_AROD_LAND_USE', 'PARCEL_INT_NUM'),
 ('F_STOREY_SPECIES', 'SPEC_STOR_INT_NUM', 'F_AROD_SPEC_PEC', 'SPEC_STOR_INT_NUM');

-- Tables the forest-range clone copies whole (RELATION_ORDER >= 1), before the stand tables. Reading taken: the
-- holding-wide rule and group tables, which do not depend on a forest address.
CREATE TABLE v_copy_full_table_relation (
  table_name varchar(50) NOT NULL,
  parent_table_name varchar(50),
  relation_order integer
);
INSERT INTO v_copy_full_table_relation VALUES
 ('F_ENV_CONDITION', NULL, 1), ('F_FOREST_OBJECTIVE', NULL, 2), ('F_LAND_PROTECT', NULL, 3);
