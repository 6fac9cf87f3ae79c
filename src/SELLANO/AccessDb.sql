-- Tables and columns of the DID Access database that the GXs record into (setting UCESETUP.DIDDB).
-- The product's setup GX makes the real database; here an empty one is an SQLite file made from
-- this file:  sqlite3 did.accdb < src/SELLANO/AccessDb.sql
CREATE TABLE [Project_Table] ([Project_ID] TEXT, [Prime_Contractor] TEXT, [Project_Coordinate_System] TEXT, [Project_Datum] TEXT, [Project_Coordinate_Units] TEXT, [Comments] TEXT);
CREATE TABLE [Along_Line_Spacing_Table] ([Dataset_ID] TEXT, [DatasetType] TEXT(10), [Min_Separation] TEXT, [Max_Separation] TEXT, [Mean_Separation] TEXT, [StdDev_Separation] TEXT, [Percent_Pass] TEXT, [Separation_MapID] TEXT);
CREATE TABLE [Background_Noise_Table] ([Dataset_ID] TEXT, [DatasetType] TEXT(10), [Channel_ID] TEXT, [Bkg_Min] TEXT, [Bkg_Max] TEXT, [Bkg_Mean] TEXT, [Bkg_StdDev] TEXT, [Bkg_Number_Points] TEXT);
CREATE TABLE [Coverage_Table] ([Dataset_ID] TEXT, [DatasetType] TEXT(10), [Total_polygon_area] TEXT, [Area_covered] TEXT, [Percent_Coverage] TEXT, [Coverage_Map_ID] TEXT);
CREATE TABLE [Repeat_lines_Table] ([Dataset_ID] TEXT, [DatasetType] TEXT(10), [Channel_ID] TEXT, [Base_Lines] TEXT, [Repeat_Lines] TEXT, [Original_X] TEXT, [Original_Y] TEXT, [Repeat_X] TEXT, [Repeat_Y] TEXT, [Offset] TEXT, [Original_Amplitude] TEXT, [Repeat_Amplitude] TEXT, [Fit_Coefficient] TEXT, [Repeat_Map_ID] TEXT, [QCStatus] TEXT, [Comments] TEXT);
CREATE TABLE [Speed_Table] ([Dataset_ID] TEXT, [DatasetType] TEXT(10), [Min_Speed] TEXT, [Max_Speed] TEXT, [Mean_Speed] TEXT, [StdDev_Speed] TEXT, [Percent_Pass] TEXT, [Speed_Map_ID] TEXT);
CREATE TABLE [Static_Repeatability_Test_Table] ([Filename] TEXT, [DatasetType] TEXT(10), [Date] TEXT, [AM_PM] TEXT, [Static_Map_ID] TEXT, [QCStatus] TEXT,
  [Static_Bkg_Mean_TF_bottom] TEXT, [Static_Bkg_StdDev_TF_bottom] TEXT, [Static_Spike_Mean_TF_bottom] TEXT, [Static_Spike_StdDev_TF_bottom] TEXT, [Static_Response_TF_bottom] TEXT, [Static_Response_%Difference_TF_bottom] TEXT,
  [Static_Bkg_Mean_TF_top] TEXT, [Static_Bkg_StdDev_TF_top] TEXT, [Static_Spike_Mean_TF_top] TEXT, [Static_Spike_StdDev_TF_top] TEXT, [Static_Response_TF_top] TEXT, [Static_Response_%Difference_TF_top] TEXT,
  [Static_Bkg_Mean_VG] TEXT, [Static_Bkg_StdDev_VG] TEXT, [Static_Spike_Mean_VG] TEXT, [Static_Spike_StdDev_VG] TEXT, [Static_Response_VG] TEXT, [Static_Response_%Difference_VG] TEXT,
  [Static_Bkg_Mean_CH1] TEXT, [Static_Bkg_StdDev_CH1] TEXT, [Static_Spike_Mean_CH1] TEXT, [Static_Spike_StdDev_CH1] TEXT, [Static_Response_CH1] TEXT, [Static_Response_%Difference_CH1] TEXT,
  [Static_Bkg_Mean_CH2] TEXT, [Static_Bkg_StdDev_CH2] TEXT, [Static_Spike_Mean_CH2] TEXT, [Static_Spike_StdDev_CH2] TEXT, [Static_Response_CH2] TEXT, [Static_Response_%Difference_CH2] TEXT,
  [Static_Bkg_Mean_CH3] TEXT, [Static_Bkg_StdDev_CH3] TEXT, [Static_Spike_Mean_CH3] TEXT, [Static_Spike_StdDev_CH3] TEXT, [Static_Response_CH3] TEXT, [Static_Response_%Difference_CH3] TEXT,
  [Static_Bkg_Mean_CH4] TEXT, [Static_Bkg_StdDev_CH4] TEXT, [Static_Spike_Mean_CH4] TEXT, [Static_Spike_StdDev_CH4] TEXT, [Static_Response_CH4] TEXT, [Static_Response_%Difference_CH4] TEXT);
CREATE TABLE [Data_Processing] ([Dataset_ID] TEXT, [DatasetType] TEXT(10), [Processor] TEXT, [Process_Method] TEXT, [Process_Parameter] TEXT, [Comments] TEXT);
CREATE TABLE [Dataset_Table] ([Dataset_ID] TEXT, [DatasetType] TEXT(10), [Collection_Date] TEXT, [Geophysical_Sensor] TEXT, [Positioning_type] TEXT, [Raw_Filenames] TEXT, [XYZ_FileNames] TEXT, [Comments] TEXT, [FinalData_metadata] TEXT, [Processing_metadata] TEXT);
CREATE TABLE [Anomaly_Table] ([OID] INTEGER PRIMARY KEY, [Dataset_ID] TEXT, [DatasetType] TEXT(10), [Target_Dataset_ID] TEXT, [Target_ID] TEXT, [Easting] TEXT, [Northing] TEXT, [Amplitude] TEXT, [Comments] TEXT);
CREATE TABLE [IVS_Daily_Results_Table] ([OID] INTEGER PRIMARY KEY, [Dataset_ID] TEXT, [DatasetType] TEXT(10), [IVS_X] TEXT, [IVS_Y] TEXT, [Seed_ID] TEXT, [Test_Date] TEXT, [Amplitude] TEXT, [Comments] TEXT);
