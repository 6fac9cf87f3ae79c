using GeoEngine.Core.GXNet;

namespace Ixritra.GX.CS.SELLANO
{
  /// <summary>
  /// The definitions used in the UneExploded Ordanance production application.
  /// </summary>
  /// 
  public class UceDefs
  {

    /// <summary>
    /// contructor
    /// </summary>
    /// 
    public UceDefs()
    {
    }

    /// <summary>
    /// UCE page size and relative definations
    /// </summary>
    /// 
    public static double PAPER_UCE_XSIZE_A4
    {
      get { return 256.4; }
    }

    public static double PAPER_UCE_YSIZE_A4
    {
      get { return 182.5; }
    }

    public static double PAPER_UCE_XSIZE_8X11
    {
      get { return 240.8; }
    }

    public static double PAPER_UCE_YSIZE_8X11
    {
      get { return 189.4; }
    }

    public static double PAPER_UCE_XSIZE_11X17
    {
      get { return 393.2; }
    }

    public static double PAPER_UCE_YSIZE_11X17
    {
      get { return 252.9; }
    }

    public static double PAPER_UCE_XSIZE
    {
      get { return 240.8; }
    }

    public static double PAPER_UCE_YSIZE
    {
      get { return 189.4; }
    }

    public static double PAPER_UCE_XMIN
    {
      get { return 0.0; }
    }

    public static double PAPER_UCE_XMAX
    {
      // Follows PAPER_UCE_XSIZE, so changing that size moves the legend, map and arrow values
      // derived from it. The active page is the 8x11 size, 240.8 by 189.4.
      get { return (PAPER_UCE_XSIZE); }
    }

    public static double PAPER_UCE_YMIN
    {
      get { return 0.0; }
    }

    public static double PAPER_UCE_YMAX
    {
      get { return (PAPER_UCE_YSIZE); }
    }

    /// <summary>
    /// Margin defination
    /// </summary>
    /// 
    public static double MARGIN_UCE_LEFT
    {
      get { return 10; }
    }

    public static double MARGIN_UCE_RIGHT
    {
      get { return 10; }
    }

    public static double MARGIN_UCE_TOP
    {
      get { return 10; }
    }

    public static double MARGIN_UCE_BOTTOM
    {
      get { return 10; }
    }

    /// <summary>
    /// Legend defination
    /// </summary>
    /// 
    public static double LEGEND_SKIMA
    {
      get { return 7.5; }
    }

    public static double LEGEND_XSIZE
    { //set by official!
      // With the 240.8 page this gives 48.16. LEGEND_X0 is then 192.64 and LEGEND_MARGIN is 2.408.
      get { return (PAPER_UCE_XSIZE * 0.2); }      
    }

    public static double LEGEND_YSIZE
    {
      get { return (PAPER_UCE_YSIZE); }
    }

    public static double LEGEND_X0
    {
      get { return (PAPER_UCE_XMAX - LEGEND_XSIZE); }
    }

    public static double LEGEND_X1
    {
      get { return (PAPER_UCE_XMAX); }
    }

    public static double LEGEND_Y0
    {
      get { return 0.0; }
    }

    public static double LEGEND_Y1
    {
      get { return LEGEND_YSIZE; }
    }

    public static double LEGEND_MARGIN
    {
      get { return (LEGEND_XSIZE * 0.05); }
    }


    public static double LEGEND_TOP_MARGIN
    {
      get { return (LEGEND_YSIZE * 0.25); }
    }


    public static double LEGEND_THICK
    {
      get { return 1; }
    }

    public static double BOXNAME_TEXT
    {
      get { return 4; }
    }


    public static double MAPBOX_IN_SKIMA
    {//this defines the width in stream between expanded data box and data box bondaries

      get { return 2; }
    }


    public static double MAP_XSIZE
    {
      get { return (PAPER_UCE_XSIZE - LEGEND_XSIZE); }
    }

    public static double MAP_YSIZE
    {
      // The map area is square: both sides are 192.64, which is larger than the 189.4 page height.
      get { return (MAP_XSIZE); }
    }

    public static double EXPAND_RATE
    {//expand to make the data box has the same aspect ratio with the index

      get { return 1.1; }
    }

    public static double EXPAND4_RATE
    {//expand to make data box the same size as the original data box but still has the same aspect ratio with the index

      get { return 1.1; }
    }

    public static double GRID_NAME_HEIGHT
    {//text size for grid file name
      get { return 7.5; }
    }

    public static double GRID_NAME_XLOC
    {//x position

      // This centres the names across the legend: (192.64 + 240.8) / 2 = 216.72.
      get { return ((LEGEND_X0 + LEGEND_X1) / 2); }
    }

    public static double GRID_NAME_YLOC
    {//y position
      get { return (LEGEND_Y1 - LEGEND_MARGIN); }
    }

    public static double INDEX_MAP_Y1
    { //this defines the index map top right position, the index map lies on the
      //lower part of the legend box, leaving a space on the top for the grid file names
      get { return (GRID_NAME_YLOC - GRID_NAME_HEIGHT - LEGEND_MARGIN); }
    }

    public static double INDEX_LINE_THICK
    {//line thickness for marking survey data on index map
      get { return 0.5; }
    }

    public static double INDEX_TEXT_SIZE
    {//text size for exploded ordonance area
      get { return 2.5; }
    }




    public static double ARROWAREA_YSIZE
    { //this defines the y size of the arrow head box, the box lies on the middle of the
      //legend box horizontaly the x size of the box is the same as the x size of the legend box
      get { return ((LEGEND_X1 - LEGEND_X0) * 0.25); }
    }

    public static double ARROWAREA_X0
    {
      get { return (LEGEND_X0 + LEGEND_MARGIN); }
    }


    public static double ARROWAREA_X1
    {
      get { return (LEGEND_X1 - LEGEND_MARGIN); }
    }


    public static double ARROWAREA_Y0
    {
      // Measured up from the legend bottom by the legend width, not its height: 2.408 + 48.16 *
      // 0.6 = 31.304.
      get { return (LEGEND_Y0 + LEGEND_MARGIN + (LEGEND_X1 - LEGEND_X0) * 0.6); }
    }


    public static double ARROWAREA_Y1
    {
      // 31.304 + 48.16 * 0.333 = 47.341, so the area is about 16.04 high.
      get { return (ARROWAREA_Y0 + (LEGEND_X1 - LEGEND_X0) * 0.333); }
    }

    public static double ARROWCENTER_RATIO
    { //this defines the distance of the center of the center
      //of the arrow range to the right boundary of the data box
      get { return 0.25; }
    }


    //the true size of the data ocupied by the arrowhead

    public static double ARROWRANGE_XSIZE
    {//x size
      get { return (ARROWAREA_X1 - ARROWAREA_X0); }
    }

    public static double ARROWRANGE_YSIZE
    {//y size
      get { return (ARROWAREA_Y1 - ARROWAREA_Y0); }
    }


    public static double ARROWRANGE_X0
    { //this defines left bottom and right top of the box for the arrow range
      //left bottom
      get { return -ARROWRANGE_XSIZE * ARROWCENTER_RATIO; }
    }

    public static double ARROWRANGE_X1
    {//right top
      get { return ARROWRANGE_X0 + ARROWRANGE_XSIZE; }
    }


    public static double ARROWRANGE_Y0
    {//bottom
      // The range is symmetric about the centre, about -8.02 to 8.02. ARROWRADIUS uses the same
      // half-height.
      get { return -ARROWRANGE_YSIZE / 2; }
    }

    public static double ARROWRANGE_Y1
    {//top
      get { return ARROWRANGE_YSIZE / 2; }
    }


    public static double ARROWSIZE_XRATIO
    { //this defines the width-to-height ratio of the box of the expanded data box relative to
      //ARROWRANGE_XSIZE (ARROWRANGE_YSIZE) for expanded data box to grow or shrink
      get { return 0.1; }
    }

    public static double ARROWSIZE_YRATIO
    {
      get { return 0.85; }
    }

    public static double ARROWSIZE_XRATIO2
    { //this defines the width-to-height ratio of the box of the index covered area relative to
      //ARROWRANGE_XSIZE (ARROWRANGE_YSIZE) for index map covered area to grow or shrink
      get { return 0.25; }
    }

    public static double ARROWSIZE_YRATIO2
    {
      get { return 0.5; }
    }


    public static double ARROWRADIUS
    {
      get { return ARROWRANGE_YSIZE / 2; }
    }

    public static double ARROW_TEXTSIZE
    { //this defines text size of the "N", "S", "E", "W" texts
      get { return 1.5; }
    }


    public static double ARROW_TEXTSHIFT
    { //this defines the length of the shift from text center to arrow tip to text center
      get { return 1.4;}
    }


    public static double LIST_TEXTSIZE
    { //this defines the text size of the text in the report
      get { return 1.5; }
    }


    public static double LIST_TEXTSHIFT
    { //this defines the shift of the report title line relative to the report line
      get { return (1.3); }
    }



    public static double LIST_LINESIZE
    { //size for line in the report
      get { return 7.0; }
    }


    public static double SURVEY_LINE_THICK
    { //line thickness for the grid & report boundaries drawn on the map,
      //grid boundary line thickness
      get { return 0.2; }
    }


    public static int SURVEY_LINE_COLOR
    { //grid boundary line color = blue
      // The colour index is worked out from the colour string on every read, not cached. This
      // getter returns int, while the POLYGON_LINE_COLOR getter returns double.
      get { return (CMVIEW.iColor("B")); }
    }

    public static double SURVEY_LINE_STYLE {
      get {return 0;}
    }

    public static double SURVEY_LINE_PITCH
    {
      get { return 0; }
    }

    public static double POLYGON_LINE_THICK
    {//polygon line thickness
      get { return 0.5; }
    }

    public static double POLYGON_LINE_COLOR
    { //polygon boundary line color = red
      get { return (CMVIEW.iColor("R")); }
    }

	public static int PIPELINE_COLOR
    { //pipeline boundary line color = black R0B0G0
      // PIPELINE_COLOR and C_PIPELINE_COLOR use the same colour string. Change each one separately
      // if they should differ.
      get { return (CMVIEW.iColor("R0B0G0")); }
    }

	public static int C_PIPELINE_COLOR
    { //bandwidth boundary line color = black R0B0G0
      get { return (CMVIEW.iColor("R0B0G0")); }
    }

    public static double POLYGON_LINE_STYLE {//depending on the source of grid and file type,
      //the polygon boundary line may look different
      get {return 0;}
    }


    public static double POLYGON_LINE_PITCH
    {
      get { return 0; }
    }


    public static double CULTURE_LINE_THICK
    { //culture line thickness
      get { return 0.3; }
    }

    public static int CULTURE_LINE_COLOR
    { //culture line color = grey
      get { return (CMVIEW.iColor("R128G128B128")); }
    }

    public static double CULTURE_LINE_STYLE
    {//culture lines are dash lines
      get { return 4; }
    }

    public static double CULTURE_LINE_PITCH
    {
      get { return 0; }
    }


    //define boundary types

    public static double BND_UNDEFINED
    {
      // The boundary source codes are doubles. Compare them with values stored the same way, so
      // that -1 stays distinct from the valid codes 0 to 7.
      get { return -1; }
    }

    public static double BND_PLY
    {
      get { return 0; }
    }

    public static double BND_SHAPE
    {
      get { return 1; }
    }

    public static double BND_MANUAL
    {
      get { return 2; }
    }

    public static double BND_CONTROL
    {
      get { return 3; }
    }

    public static double BND_DXF
    {
      get { return 4; }
    }

    public static double BND_MEANDER
    {
      get { return 5; }
    }

    public static double BND_DGN
    {
      get { return 6; }
    }

    public static double BND_SID
    {
      get { return 7; }
    }



    /// <summary>
    /// define survey status
    /// </summary>	
    /// 
    public static double NOTDONE
    {
      // The status codes run 0 to 11 in order of survey progress.
      get { return 0; }
    }


    public static double RIGHTOFENTRY
    {
      get { return 1; }
    }


    public static double SURFACECLEARED
    {
      get { return 2; }
    }


    public static double CIVILSURVEYED
    {
      get { return 3; }
    }


    public static double BRUSHCLEARED
    {
      get { return 4; }
    }


    public static double GEOPHYSMAPPED
    {
      get { return 5; }
    }


    public static double DIGSHEETCREATED
    {
      get { return 6; }
    }


    public static double REACQUIRED
    {
      get { return 7; }
    }


    public static double EXCAVATED
    {
      get { return 8; }
    }


    public static double QCCOMPLETE
    {
      get { return 9; }
    }


    public static double QACOMPLETEFAILED
    {
      get { return 10; }
    }


    public static double QACOMPLETECLEARED
    {
      get { return 11; }
    }


    public static double TOTALSTAGES
    {
      // This is the count of status codes 0 to 11. A new stage has to raise this value to match.
      get { return 12; }
    }



    public static double PAPER_IDX_XSIZE
    { //page width
      get { return 200; }
    }

    public static double PAPER_IDX_YSIZE
    { //page height
      get { return 200; }
    }


    public static double PAPER_IDX_XMIN
    {//left margin
      get { return 0; }
    }

    public static double PAPER_IDX_XMAX
    { //right margin
      // The index page is 200 by 200, with its origin at 0,0.
      get { return (PAPER_IDX_XSIZE); }
    }

    public static double PAPER_IDX_YMIN
    { //bottom margin
      get { return 0; }
    }

    public static double PAPER_IDX_YMAX
    { //top margin
      get { return (PAPER_IDX_YSIZE); }
    }



    /// <summary>
    /// Margin defination
    /// </summary>
    /// 
    public static double MARGIN_UCE_IDX_LEFT
    {
      get { return 10; }
    }

    public static double MARGIN_UCE_IDX_RIGHT
    {
      // The right margin follows the left one. Changing MARGIN_UCE_IDX_LEFT changes both.
      get { return (MARGIN_UCE_IDX_LEFT); }
    }

    public static double MARGIN_UCE_IDX_TOP
    {
      get { return 10; }
    }

    public static double MARGIN_UCE_IDX_BOTTOM
    {
      // The bottom margin follows the top one.
      get { return (MARGIN_UCE_IDX_TOP); }
    }


    public static double MARGIN_UCE_IDX_LEGEND
    {
      get { return 28; }
    }


    //definations of the legend box, which is a small part in the right part of the map

    public static double LEGEND_IDX_X0
    {
      // The index legend box spans 10 to 190 on both axes with the current margins and page.
      // MARGIN_UCE_IDX_LEGEND is not used by these bounds.
      get { return (PAPER_IDX_XMIN + MARGIN_UCE_IDX_LEFT); }
    }


    public static double LEGEND_IDX_X1
    {
      get { return (PAPER_IDX_XMAX - MARGIN_UCE_IDX_RIGHT); }
    }


    public static double LEGEND_IDX_Y0
    {
      get { return (PAPER_IDX_YMIN + MARGIN_UCE_IDX_BOTTOM); }
    }


    public static double LEGEND_IDX_Y1
    {
      get { return (PAPER_IDX_YMAX - MARGIN_UCE_IDX_TOP); }
    }


    public static double IDX_EXPAND_RATE
    {//expand to make the data box has the same aspect ratio with the index box, with some additional space around

      get { return 1.1; }
    }



    public static double IDX_BOXNAME_TEXT
    {
      get { return 5; }
    }

    public static double IDX_BOXNAME_LINE
    {//line width of expanded data box
      get { return 1.25; }
    }

    public static double IDX_POLYGON_LINE_THICK
    {//line thickness for the boundaries of the covered area, drawn on index map
      get { return 2.5; }
    }


    public static int IDX_POLYGON_LINE_COLOR
    {//red=1 for the covered area boundary imported
      get { return (CMVIEW.iColor("R")); }
    }


    public static double IDX_POLYGON_LINE_STYLE
    {//normal line for shape files and dash line for dxf files
      get { return 0; }
    }

    public static double IDX_POLYGON_LINE_PITCH
    {
      get { return 0; }
    }

    //*
    //* Legend Plot Layout Defines
    //*

    public static string LEGENDRPTGROUP
    {
        get { return "LegendReport"; }
    }

    public static double LEGENDRPTOFFSET
    {
        // This is a fraction of page height, the same scale as the B argument of RESETLEGENDY, not
        // page units.
        get { return 0.76; }
    }

    public static double LEGENDRPTINCRMT
    {
        get { return 0.02; }
    }

    // A and B are Y pos such as TextRECY and TextRICY in LegendReport
    public static void RESETLEGENDY(ref double A, ref double B)
    {
        // A moves in page units and B as a fraction of the page, by the same step: 189.4 * 0.02 =
        // 3.788 for A and 0.02 for B. Callers must pass both positions as a matched pair.
        A -= (PAPER_UCE_YSIZE * LEGENDRPTINCRMT);
        B -= LEGENDRPTINCRMT;
        // The stored offset is one step below the new B, so after B drops from 0.76 to 0.74 the
        // stored value is 0.72. Calling this again changes both refs and the stored value, so call
        // it once per legend line.
        CSYS.SetReal("UCEMAP", "LEGENDYOFFSET", B - LEGENDRPTINCRMT);
    }

  }
}
