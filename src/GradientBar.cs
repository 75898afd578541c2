/*
 * Draws a colour legend for draft-angle analysis into an off-screen bitmap and maps angles and
 * mouse positions onto it. gradientBar_Update must run first for the current settings: it replaces
 * barBitmap and barSize, and getAngleColor reads its colours back from that bitmap by pixel, so a
 * stale bitmap gives stale colours. gradientBar_Draw copies the same bitmap during Paint and
 * writes angle labels beneath it. getColorID turns an x coordinate into an index into
 * settings.colors.color. The methods branch on settings.typeDraftAngle and settings.isGradient to
 * choose between a five-stop gradient, three solid bands and two halves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DraftAngleAnalysisPlugin
{
    class GradientBar : Control
    {
        /// <summary>
        /// Off-screen image of the legend, replaced by each gradientBar_Update call; getAngleColor
        /// samples it and gradientBar_Draw copies it to the screen.
        /// </summary>
        Bitmap barBitmap;
        /// <summary>
        /// Pixel size the bitmap was created with; hit-testing, sampling and label placement all
        /// use this rather than the control's own Size.
        /// </summary>
        private Size barSize;

        /// <summary>
        /// Stops for the five-colour blend at the bar's ends, quarter marks and centre; the
        /// gradient needs one colour per stop.
        /// </summary>
        private static float[] gradientPositions = {0f, 0.25f, 0.50f, 0.75f, 1f};

        public GradientBar(Size size)
        {
            this.barSize = size;
            // Until gradientBar_Update paints it, this bitmap holds no legend colours.
            this.barBitmap = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Сonvert the mouse pointer position into index of color.
        /// </summary>
        public int getColorID(Point point, AnalyzeSettings settings)
        {
            // The result indexes the five-entry colour array, so the three-band and parting
            // branches scale their band number to land on 0, 2, 4 or on 0, 4. Any x outside every
            // band, and any other type, falls through to 0.
            int choicesCount = 1;
            switch(settings.typeDraftAngle)
            {
                case DraftAngleType.typeDelta:
                case DraftAngleType.typeLimit:
                    if (settings.isGradient)
                    {
                        choicesCount = 5;
                        // Gradient mode splits the bar into five picks centred on the quarter
                        // marks. With Width 200 the step is 50, giving ranges [-25,25], [25,75],
                        // [75,125], [125,175] and [175,225]. Shared edges go to the lower index
                        // because the loop returns on the first match, so x = 25 gives 0.
                        int inRowColorsCount = this.barSize.Width / 4;
                        for (int indI = 0; indI < choicesCount; indI++)
                        {
                            if ((point.X >= indI * inRowColorsCount - inRowColorsCount/2) && (point.X <= (indI + 1) * inRowColorsCount - inRowColorsCount / 2))
                            {
                                return indI;
                            }
                        }
                    }
                    else
                    {
                        choicesCount = 3;
                        // Three equal bands: with Width 300, x = 150 lies in [100,200], so indI is
                        // 1 and index 2, the middle colour, is returned.
                        int inRowColorsCount = this.barSize.Width / 3;
                        for (int indI = 0; indI < choicesCount; indI++)
                        {
                            if ((point.X >= indI * inRowColorsCount) && (point.X <= (indI + 1) * inRowColorsCount))
                            {
                                return indI*2;
                            }
                        }                
                    }
                    break;

                case DraftAngleType.typeParting:
                    {
                        choicesCount = 2;
                        // Two halves map to the first and last colours: with Width 200, x = 120
                        // gives indI 1 and returns 4.
                        int inRowColorsCount = this.barSize.Width / 2;
                        for (int indI = 0; indI < choicesCount; indI++)
                        {
                            if ((point.X >= indI * inRowColorsCount) && (point.X <= (indI + 1) * inRowColorsCount))
                            {
                                return indI * 4;
                            }
                        }
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Diapason color by angle.
        /// </summary>
        public Color getAngleColor(double angle, AnalyzeSettings settings)
        {
            // min, middle and max are the angles at the bar's left edge, centre and right edge.
            double min = 0;
            double middle = 0;
            double max = 0;
            switch (settings.typeDraftAngle)
            {
                case DraftAngleType.typeDelta:
                    {
                        // Delta mode centres the bar on deltaDraftAngle, with deltaLower and
                        // deltaUpper added as offsets. For example, angle 3, lower -1 and upper 2
                        // give min 2, middle 3 and max 5.
                        min = (double)(settings.deltaDraftAngle + settings.deltaLower);
                        middle = (double)settings.deltaDraftAngle;
                        max = (double)(settings.deltaDraftAngle + settings.deltaUpper);
                        // Angles at or past an end, or exactly at the middle, take the end or
                        // middle colour directly without reading the bitmap.
                        if (angle <= min) return settings.colors.color[0];
                        if (angle == middle) return settings.colors.color[2];
                        if (angle >= max) return settings.colors.color[4];
                        break;
                    }
                case DraftAngleType.typeLimit:
                    {
                        min = (double)settings.limitMin;
                        // The middle is the mean of the limits, computed in decimal before the
                        // cast; limits 1 and 5 give 3.
                        middle = (double)((settings.limitMax + settings.limitMin) / 2);
                        max = (double)settings.limitMax;
                        if (angle <= min) return settings.colors.color[0];
                        if (angle == middle) return settings.colors.color[2];
                        if (angle >= max) return settings.colors.color[4];
                        break;
                    }
                default:
                    {
                        // Parting, and any other type, has no interpolation: negative angles get
                        // the first colour, and zero and above get the last.
                        if (angle < 0) return settings.colors.color[0];
                        else return settings.colors.color[4];
                    }
            }
            double pixStep = 0;


            if (angle < middle)
            {
                // Each half of the bar is scaled on its own, so middle always lands at Width/2
                // even when the two ranges differ. With Width 200, min 2, middle 3 and max 5,
                // angle 2.5 gives 100 * 0.5 / 1 = 50, and angle 4 gives 100 + 100 * 1 / 2 = 150.
                // Width / 2 is integer division, so Width 201 also scales each half by 100. In
                // three-band mode the bitmap holds solid bands, so the sample returns the colour
                // of the band at that position.
                pixStep = this.barSize.Width / 2 * (angle - min) / (middle - min);
            }
            else
            {
                pixStep = this.barSize.Width / 2 + this.barSize.Width / 2 * (angle - middle) / (max - middle);
            }
            // Convert.ToInt32 rounds half to even; on an even width an angle just below max rounds
            // to Width, so the last column is taken. The sample is taken on the bar's middle row.
            return this.barBitmap.GetPixel(Math.Min(Convert.ToInt32(pixStep), this.barSize.Width - 1), this.barSize.Height / 2);
            
        }

        /// <summary>
        /// Auto update gradient.
        /// </summary>
        public void gradientBar_Update(Size size, AnalyzeSettings settings)
        {
            this.barSize = size;
            // Each call makes a fresh bitmap; the previous one is replaced and not drawn on again.
            this.barBitmap = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics gr = Graphics.FromImage(barBitmap);
            // The gradient brush and the solid fills below cover the full size, so the last
            // column holds the end colour.
            Rectangle rect = new Rectangle(0, 0, size.Width, size.Height);
            switch(settings.typeDraftAngle)
            {
                case DraftAngleType.typeDelta:
                case DraftAngleType.typeLimit:
                {                        
                    if(settings.isGradient)
                    {
                        // The blend pairs settings.colors.color with the five gradientPositions,
                        // so the colour array must hold one colour per position. The start and end
                        // colours passed to the brush are superseded once InterpolationColors is
                        // set.
                        ColorBlend clrBlnd = new ColorBlend();
                        clrBlnd.Colors = settings.colors.color;
                        clrBlnd.Positions = gradientPositions;
                        LinearGradientBrush lgb = new LinearGradientBrush(
                        rect, settings.colors.color[0], settings.colors.color[settings.colors.color.Length-1], LinearGradientMode.Horizontal);
                        lgb.InterpolationColors = clrBlnd;
                        gr.FillRectangle(lgb, rect); 
                    }
                    else
                    {
                        // Three solid bands use the first, middle (Length/2, index 2 of five) and
                        // last colours. The last band takes the remainder of the width, so Width
                        // 301 gives bands 100, 100 and 101 pixels wide.
                        gr.FillRectangle(new SolidBrush(settings.colors.color[0]), new Rectangle(0, 0, size.Width / 3, size.Height));
                        gr.FillRectangle(new SolidBrush(settings.colors.color[settings.colors.color.Length/2]), new Rectangle(size.Width / 3, 0, size.Width / 3, size.Height));
                        gr.FillRectangle(new SolidBrush(settings.colors.color[settings.colors.color.Length - 1]), new Rectangle(2 * (size.Width / 3), 0, size.Width - 2 * (size.Width / 3), size.Height));
                    }      
                    
                    break;
                }
                case DraftAngleType.typeParting:
                    {
                        // Two halves use the first and last colours. The right half absorbs an odd
                        // pixel, so Width 201 splits as 100 and 101.
                        gr.FillRectangle(new SolidBrush(settings.colors.color[0]), new Rectangle(0, 0, size.Width / 2, size.Height));
                        gr.FillRectangle(new SolidBrush(settings.colors.color[settings.colors.color.Length - 1]), new Rectangle(size.Width / 2, 0, size.Width - size.Width / 2, size.Height));
                        break;
                    }          
            }
            // Releases the Graphics drawn through; the painted image stays in barBitmap for
            // sampling and drawing.
            gr.Dispose();
        }

        /// <summary>
        /// Processing event Paint.
        /// </summary>
        /// <param name="e">PaintEventArgs.</param>
        /// <param name="drawPoint">Draw start point(x, y).</param>
        public void gradientBar_Draw(PaintEventArgs e, Point drawPoint, AnalyzeSettings settings)
        {
            // The font, format and brush are created for each paint and disposed at the end.
            Font font = new Font("Arial", 8.0f);
            StringFormat format = new StringFormat();
            SolidBrush brush1 = new SolidBrush(Color.Black);

            // Copies the bitmap unscaled at drawPoint; the labels then go in a row directly under
            // it, at drawPoint.Y plus the bar height.
            e.Graphics.DrawImage(this.barBitmap, new Point(drawPoint.X, drawPoint.Y));
            string buffString;
            int strWidth;
            Point point;
            switch(settings.typeDraftAngle)
            {
                case DraftAngleType.typeDelta:
                case DraftAngleType.typeLimit:
                {
                     if (settings.isGradient)
                     {
                         decimal minDEG = 0;
                         decimal minMeddleDEG = 0;
                         decimal meddleDEG = 0;
                         decimal maxMeddleDEG = 0;
                         decimal maxDEG = 0;

                         // Five labels mark the bar's ends, quarter marks and centre. Delta with
                         // angle 3, lower -1 and upper 2 gives 2.00, 2.50, 3.00, 4.00 and 5.00.
                         // Limit mode from 1 to 5 gives 1.00, 2.00, 3.00, 4.00 and 5.00.
                         if (settings.typeDraftAngle == DraftAngleType.typeDelta)
                         {
                             minDEG = settings.deltaDraftAngle + settings.deltaLower;
                             minMeddleDEG = settings.deltaDraftAngle + settings.deltaLower / 2;
                             meddleDEG = settings.deltaDraftAngle;
                             maxMeddleDEG = settings.deltaDraftAngle + settings.deltaUpper / 2;
                             maxDEG = settings.deltaDraftAngle + settings.deltaUpper;
                         }
                         else if (settings.typeDraftAngle == DraftAngleType.typeLimit)
                         {
                             minDEG = settings.limitMin;
                             minMeddleDEG = settings.limitMax - (settings.limitMax - settings.limitMin) / 4 * 3;
                             meddleDEG = settings.limitMax - (settings.limitMax - settings.limitMin) / 2;
                             maxMeddleDEG = settings.limitMax - (settings.limitMax - settings.limitMin) / 4;
                             maxDEG = settings.limitMax;
                         }
                         else
                             return;
                         // The "f" format prints fixed-point with the current culture's number of
                         // decimal digits.
                         buffString = minDEG.ToString("f");

                         // Passing 65535 as the layout width keeps MeasureString from wrapping, so
                         // the result is the single-line width used to centre the label.
                         SizeF strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         // The two end labels are centred on the bar's edges, so half of each
                         // extends past the bitmap. The middle three are centred on x = W/4, W/2
                         // and 3W/4.
                         point = new Point(drawPoint.X - strWidth / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         buffString = minMeddleDEG.ToString("f");
                         strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         point = new Point(drawPoint.X + (this.barSize.Width / 2 - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         buffString = meddleDEG.ToString("f");
                         strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         point = new Point(drawPoint.X + (this.barSize.Width - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         buffString = maxMeddleDEG.ToString("f");
                         strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         point = new Point(drawPoint.X + this.barSize.Width / 2 + (this.barSize.Width / 2 - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         buffString = maxDEG.ToString("f");
                         strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         point = new Point(drawPoint.X + this.barSize.Width - strWidth / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         break;
                     }
                     else
                     {
                         // Three labels are each centred in one third of the bar to match the
                         // solid bands. They use decimal's default formatting, so they show the
                         // value's stored scale rather than a fixed number of digits.
                         int step = this.barSize.Width / 3;

                         decimal minDEG = 0;
                         decimal meddleDEG = 0;
                         decimal maxDEG = 0;

                         if (settings.typeDraftAngle == DraftAngleType.typeDelta)
                         {
                             minDEG = settings.deltaDraftAngle + settings.deltaLower;
                             meddleDEG = settings.deltaDraftAngle;
                             maxDEG = settings.deltaDraftAngle + settings.deltaUpper;
                         }
                         else if (settings.typeDraftAngle == DraftAngleType.typeLimit)
                         {
                             minDEG = settings.limitMin;
                             meddleDEG = settings.limitMax - (settings.limitMax - settings.limitMin) / 2;
                             maxDEG = settings.limitMax;
                         }
                         else
                             return;


                         buffString = "< " + minDEG.ToString();
                         SizeF strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         point = new Point(drawPoint.X + (step - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         buffString = meddleDEG.ToString();
                         strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         point = new Point(drawPoint.X + step + (step - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         buffString = maxDEG.ToString() + " >";
                         strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                         strWidth = (int)strMetrix.Width;
                         point = new Point(drawPoint.X + step * 2 + (step - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                         e.Graphics.DrawString(buffString, font, brush1, point);

                         break;
                     }
                }
                case DraftAngleType.typeParting:
                {
                    // The parting labels are fixed at zero and centred in thirds of the bar, using
                    // the same layout as the three-band case.
                    int step = this.barSize.Width / 3;
                    decimal minDEG = 0;
                    decimal meddleDEG = 0;
                    decimal maxDEG = 0;                                    
                        
                        buffString = "< " + minDEG.ToString();
                        SizeF strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                        strWidth = (int)strMetrix.Width;
                        point = new Point(drawPoint.X + (step - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                        e.Graphics.DrawString(buffString, font, brush1, point);

                        buffString = meddleDEG.ToString();
                        strMetrix = e.Graphics.MeasureString(buffString, font, 65535, format);
                        strWidth = (int)strMetrix.Width;
                        point = new Point(drawPoint.X + step + (step - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                        e.Graphics.DrawString(buffString, font, brush1, point);

                        buffString = maxDEG.ToString() + " >";
                        strWidth = (int)e.Graphics.MeasureString(buffString, font, 65535, format).Width;
                        point = new Point(drawPoint.X + step * 2 + (step - strWidth) / 2, drawPoint.Y + this.barSize.Height);
                        e.Graphics.DrawString(buffString, font, brush1, point);

                        break;
                }
            }
            font.Dispose();
            format.Dispose();
            brush1.Dispose();
        }
        public void gradientBar_MouseProcessing(MouseEventArgs e)
        {
        }
    }
}
