/*
 * Draws a simple chart with GDI+: axes with ticks and labels, a title, and the data as bars or a
 * polyline. Both constructors fill the settings fields, and the properties expose them. Every
 * drawing method except DrawChartBody paints on the Graphics held in g, so g must be set first.
 * DrawCross, DrawRecData and DrawLineData with Xcenter true share one layout with the origin at
 * (80, Height-80). DrawChartBody, and DrawLineData with Xcenter false, use a second layout with
 * the origin at (100, YLineLength+50). DrawCross stores its center argument in Xcenter, which
 * DrawLineData then reads.
 */
namespace Wit.Window.Controls.ChartView{
	using System;
	using System.Drawing;

    /// <summary>
	/// 柱状图示控件。
	/// </summary>
	public class DrawChart
	{
		/// <summary>
		/// Number of Y ticks; the tick spacing is YLineLength divided by it, 400/12 = 33 pixels
		/// with the defaults.
		/// </summary>
		private int ypercent;
		/// <summary>
		/// Number of X ticks, and the number of values DrawLineData and DrawRecData read and
		/// SetData requires; a slot is XLineLength/XPercent pixels wide, 400/13 = 30 by default.
		/// </summary>
		private int xpercent;
		private int width;
		private int height;
		private bool xcenter;
		/// <summary>
		/// Label step per X tick: DrawCross labels tick n as XStartValue + n*XPercentValue, while
		/// DrawChartBody labels it as n*XPercentValue + 1.
		/// </summary>
		private int xpercentvalue;
		/// <summary>
		/// Units per Y tick; data values are divided by it, so it also sets the scale of the bars
		/// and the line.
		/// </summary>
		private int ypercentvalue;
		private int xstartvalue;
		private int ystartvalue;
		private int xlinelength;
		private int ylinelength;
		private String xname;
		private String yname;
		private int[] data;
		private System.Drawing.Graphics graphics;

		public int[] Data{
			get{
				return data;
			}
			set{
				data=value;
			}
		}
		public System.Drawing.Graphics g{
			get{
				return graphics;
			}
			set{
				graphics=value;
			}
		}
		public int YPercent{
			get{
				return ypercent;
			}
			set{
				ypercent=value;
			}
		}
		public int XPercent{
			get{
				return xpercent;
			}
			set{
				xpercent=value;
			}
		}
		public int XPercentValue{
			get{
				return xpercentvalue;
			}
			set{
				xpercentvalue=value;
			}
		}
		public int YPercentValue{
			get{
				return ypercentvalue;
			}
			set{
				ypercentvalue=value;
			}
		}
		public int XStartValue{
			get{
				return xstartvalue;
			}
			set{
				xstartvalue=value;
			}
		}
		public int YStartValue{
			get{
				return ystartvalue;
			}
			set{
				ystartvalue=value;
			}
		}
		public int XLineLength{
			get{
				return xlinelength;
			}
			set{
				xlinelength=value;
			}
		}
		public int YLineLength{
			get{
				return ylinelength;
			}
			set{
				ylinelength=value;
			}
		}
		public String XName{
			get{
				return xname;
			}
			set{
				xname=value;
			}
		}
		public String YName{
			get{
				return yname;
			}
			set{
				yname=value;
			}
		}
		public int Width{
			get{
				return width;
			}
			set{
				width=value;
			}
		}
		public int Height{
			get{
				return height;
			}
			set{
				height=value;
			}
		}
		public bool Xcenter{
			get{
				return xcenter;
			}
			set{
				xcenter=value;
			}
		}
		/// <summary>
		/// 默认初始化参数。
		/// </summary>
		public DrawChart()
		{
			// The defaults give 13 X ticks labelled 1990 to 2002 and 12 Y ticks labelled 0 to 110,
			// on 400-pixel axes in a 600 by 500 area, so the largest sample value, 110, reaches
			// the top tick.
			xpercent=13;
			ypercent=12;
			width=600;
			height=500;
			xpercentvalue=1;
			ypercentvalue=10;
			xstartvalue=1990;
			ystartvalue=0;
			yname="资金";
			xname="月份";
			xcenter=false;
			xlinelength=400;
			ylinelength=400;
			// Thirteen sample values, one per default X tick.
			data=new int[]{80,50,48,56,75,21,62,12,45,110,90,20,70};			
		}
		/// <summary>
		/// 初始化参数。
		/// </summary>
		/// <param name="_xpercent">X轴离散数</param>
		/// <param name="_ypercent">Y轴离散数</param>
		/// <param name="_width">宽度</param>
		/// <param name="_height">高度</param>
		/// <param name="_xpercentvalue">X轴间隔数</param>
		/// <param name="_ypercentvalue">Y轴间隔数</param>
		/// <param name="_xstartvalue">X轴起始数</param>
		/// <param name="_ystartvalue">Y轴起始数</param>
		/// <param name="_xname">X轴名称</param>
		/// <param name="_yname">Y轴名称</param>
		/// <param name="_xcenter">X轴数据显示是否靠中</param>
		/// <param name="_xlinelength">X轴数据长度</param>
		/// <param name="_ylinelength">Y轴数据长度</param>
		/// <param name="_data">数据</param>
		public DrawChart(int _xpercent,int _ypercent,int _width,int _height,int _xpercentvalue,int _ypercentvalue,int _xstartvalue,int _ystartvalue,String _xname,String _yname,bool _xcenter,int _xlinelength,int _ylinelength,int[] _data)
		{
			// Values are stored as given; unlike SetData, nothing checks that _data has _xpercent
			// entries.
			xpercent=_xpercent;
			ypercent=_ypercent;
			width=_width;
			height=_height;
			this.XPercentValue=_xpercentvalue;
			this.YPercentValue=_ypercentvalue;
			xstartvalue=_xstartvalue;
			ystartvalue=_ystartvalue;
			xname=_xname;
			yname=_yname;
			xcenter=_xcenter;
			xlinelength=_xlinelength;
			ylinelength=_ylinelength;
			data=_data;
		}
		/// <summary>
		/// 画出十字坐标坐标。
		/// </summary>
		public void DrawCross(System.Drawing.Brush brush,int linewidth,bool center)
		{
			System.Drawing.Pen pen=new System.Drawing.Pen(brush,linewidth);
			System.Drawing.Font font=new System.Drawing.Font("宋体",10);
			// Storing center lets a later DrawLineData call put its points at the same X positions
			// as these ticks.
			this.xcenter=center;
			this.g.DrawLine(pen,80,this.Height-80,80+this.XLineLength,this.Height-80);
			System.Drawing.Point[] points=new System.Drawing.Point[3];
			points[0].X=80+this.XLineLength;
			points[0].Y=this.Height-85;
			points[1].X=80+this.XLineLength;
			points[1].Y=this.Height-75;
			points[2].X=100+this.XLineLength;
			points[2].Y=this.Height-80;
			g.FillPolygon(brush,points);
			this.g.DrawString(this.XName,font,brush,100+this.XLineLength,this.Height-80);
			int n;
			// Centered ticks sit mid-slot at 80 + slot/2 + n*XLineLength/XPercent; with the
			// defaults tick 0 is at 95 and tick 1 is at 80+15+30 = 125.
			if(this.Xcenter){				
				for(n=0;n<xpercent;n++){					
					this.g.DrawLine(pen,80+this.XLineLength/this.XPercent/2+n*this.XLineLength/this.XPercent,this.Height-80,80+this.XLineLength/this.XPercent/2+n*this.XLineLength/this.XPercent,this.Height-76);
					// The label is shifted left by half of XStartValue's digit count times the
					// font size, so 4*10/2 = 20 pixels for 1990, to center it roughly under the
					// tick.
					this.g.DrawString(Convert.ToString(this.XStartValue+n*this.XPercentValue),font,System.Drawing.Brushes.Black,80+this.XLineLength/this.XPercent/2+n*this.XLineLength/this.XPercent-XStartValue.ToString().Length*font.Size/2,this.Height-75);
				}
			}
			else{
				for(n=0;n<xpercent;n++){					
					this.g.DrawLine(pen,80+n*this.XLineLength/this.XPercent,this.height-80,80+n*this.XLineLength/this.XPercent,this.Height-76);
					this.g.DrawString(Convert.ToString(this.XStartValue+n*this.XPercentValue),font,System.Drawing.Brushes.Black,80+n*this.XLineLength/this.XPercent-XStartValue.ToString().Length*font.Size/2,this.Height-75);
				}
			}
			g.DrawLine(pen,80,this.Height-80,80,this.Height-80-this.YLineLength);
			points[0].X=75;
			points[0].Y=this.Height-80-this.YLineLength;
			points[1].X=85;
			points[1].Y=this.Height-80-this.YLineLength;
			points[2].X=80;
			points[2].Y=this.Height-100-this.YLineLength;
			g.FillPolygon(brush,points);
			this.g.DrawString(this.YName,font,brush,85,this.Height-80-this.YLineLength);
			for(n=0;n<ypercent;n++){
				// Tick n is n*YLineLength/YPercent pixels above the axis, 400/12 = 33 for n=1, and
				// is labelled YStartValue + n*YPercentValue at x=50.
				this.g.DrawLine(pen,80,this.Height-80-n*this.YLineLength/this.YPercent,76,this.Height-80-n*this.YLineLength/this.YPercent);
				this.g.DrawString(Convert.ToString(this.YStartValue+n*this.YPercentValue),font,System.Drawing.Brushes.Black,50,this.Height-85-n*this.YLineLength/this.YPercent);
			}
			// Only the pen and font created here are disposed; the brush belongs to the caller.
			font.Dispose();
			pen.Dispose();
		}
		/// <summary>
		/// 画出图表主题。
		/// </summary>
		public void DrawChartName(String name,Font font,Brush brush)
		{
			// Centering assumes each character is about font.Size wide, so a 10-character title at
			// size 20 on a 600-wide chart starts at (600-200)/2 = 200.
			g.DrawString(name,font,brush,(this.Width-name.Length*font.Size)/2,30);
		}
		/// <summary>
		/// 画出柱状图表。
		/// </summary>
		public void DrawChartBody(int[] data,Graphics g)
		{
			// Uses the Graphics passed in rather than g, and the data argument rather than the
			// Data field.
			System.Drawing.Brush brush=new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			System.Drawing.Pen pen=new System.Drawing.Pen(brush,2);
			System.Drawing.Font font=new System.Drawing.Font("宋体",10);
			// Draws its own axes with the origin at (100, YLineLength+50), so YLineLength alone
			// fixes the vertical position and Height is not used.
			g.DrawLine(pen,100,50,100,this.YLineLength+50);
			g.DrawLine(pen,100,this.YLineLength+50,100+this.XLineLength,this.YLineLength+50);
			System.Drawing.Point[] y=new System.Drawing.Point[3];
			y[0].X=95;
			y[0].Y=50;
			y[1].X=105;
			y[1].Y=50;
			y[2].X=100;
			y[2].Y=30;
			System.Drawing.Point[] x=new System.Drawing.Point[3];
			x[0].X=100+this.XLineLength;
			x[0].Y=this.YLineLength+45;
			x[1].X=100+this.XLineLength;
			x[1].Y=this.YLineLength+55;
			x[2].X=120+XLineLength;
			x[2].Y=this.YLineLength+50;
			g.FillPolygon(brush,y);
			g.FillPolygon(brush,x);
			int n=0;
			int m=0;
			for(int i=0;i<this.ypercent;i++){
				// These labels ignore YStartValue: tick i reads i*YPercentValue.
				g.DrawLine(pen,96,this.YLineLength+50-this.YLineLength/this.YPercent*i,100,this.YLineLength+50-this.YLineLength/this.YPercent*i);
				n=i*this.ypercentvalue;
				g.DrawString(n.ToString(),font,brush,75,this.YLineLength+45-i*(this.YLineLength/this.YPercent));
			}
			for(int i=0;i<this.xpercent;i++){
				g.DrawLine(pen,100+i*(this.XLineLength/this.XPercent),this.YLineLength+50,100+i*(this.XLineLength/this.XPercent),this.YLineLength+54);
				// X labels count from 1 and ignore XStartValue; the defaults give 1 to 13.
				m=i*this.xpercentvalue+1;
				g.DrawString(m.ToString(),font,brush,95+i*(this.XLineLength/this.XPercent),this.YLineLength+60);
			}
			g.DrawString(this.XName,font,brush,this.XLineLength+100,this.YLineLength+70);
			g.DrawString(this.YName,font,brush,105,50);
			// Draws one bar per data element, whatever XPercent is.
			for(int i=0;i<data.Length;i++){
				// Same scale as the Y labels: with a 33-pixel tick per 10 units a value of 80
				// becomes a bar 264 pixels high, up to the label 80.
				int percent=data[i]*(this.YLineLength/this.YPercent)/this.ypercentvalue;				
								
				// Each 20-pixel bar is centered in its slot by slot/2-10, which is 5 with 30-pixel
				// slots, so bar 0 spans x 105 to 125.
				g.FillRectangle(System.Drawing.Brushes.Red,new System.Drawing.Rectangle((100+i*(this.XLineLength/this.XPercent)+(this.XLineLength/this.XPercent/2-10)),this.YLineLength+50-percent,20,percent));
			}
			font.Dispose();
			pen.Dispose();
			brush.Dispose();
		}
		/// <summary>
		/// 设置数据，设置值的个数必须等于离散数。
		/// </summary>
		/// <returns>
		/// 数据个数错误返回false,设置成功返回true。
		/// </returns>
		public bool SetData(int[] newdata)
		{
			// A null array throws NullReferenceException here; a wrong length returns false and
			// leaves Data unchanged.
			if(newdata.Length==this.xpercent){
				data=newdata;
				return true;
			}else
				return false;
		}
		/// <summary>
		/// 画出折线图表。
		/// </summary>
		public void DrawLineData(System.Drawing.Color color,int linewidth){
			System.Drawing.Pen	pen=new System.Drawing.Pen(new System.Drawing.SolidBrush(color),linewidth);
			// One point per X tick, so Data needs at least XPercent entries.
			System.Drawing.Point[] points=new System.Drawing.Point[this.XPercent];
			for(int i=0;i<this.XPercent;i++){
				if(this.Xcenter){
					points[i].X=80+this.XLineLength/this.XPercent/2+i*this.XLineLength/this.XPercent;
					// Matches DrawCross's Y ticks, multiplying before dividing; with the defaults
					// a value of 80 maps to 420 - 32000/10/12 = 154, the height of the label 80.
					points[i].Y=this.Height-80-(this.Data[i]-this.YStartValue)*this.YLineLength/this.YPercentValue/this.YPercent;
				}else{
					// This branch uses DrawChartBody's layout and its scale of one Y tick per
					// YPercentValue units.
					points[i].X=100+(this.XLineLength/this.XPercent/2-10)+i*this.XLineLength/this.XPercent;
					// With the defaults a value of 80 gives 450 - 80*33/10 = 186, the top of the
					// matching DrawChartBody bar.
					points[i].Y=this.YLineLength+50-this.Data[i]*(this.YLineLength/this.YPercent)/this.YPercentValue;
				}
			}
			this.g.DrawLines(pen,points);		
		}
		/// <summary>
		/// 画出图形图表。
		/// </summary>
		public void DrawRecData(System.Drawing.Color color,int recwidth){
			System.Drawing.SolidBrush brush=new System.Drawing.SolidBrush(color);
			System.Drawing.Pen pen=new System.Drawing.Pen(brush);
			// Draws one bar per X tick, reading data[0] to data[XPercent-1].
			for(int i=0;i<xpercent;i++){
				// Each bar is recwidth wide and is centered in its slot by (slot-recwidth)/2,
				// which is 5 for 20 in a 30-pixel slot. Its height uses DrawCross's Y scale
				// measured from YStartValue, so a value equal to YStartValue draws no height.
				this.g.FillRectangle(brush,80+i*this.xlinelength/this.xpercent+(this.xlinelength/xpercent-recwidth)/2,this.height-80-(this.data[i]-this.ystartvalue)*this.ylinelength/this.ypercentvalue/this.ypercent,recwidth,(this.data[i]-this.ystartvalue)*this.ylinelength/this.ypercentvalue/this.ypercent);
			}
			
		}
	}
}
