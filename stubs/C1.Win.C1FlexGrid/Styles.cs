// Stand-in for the ComponentOne grid (C1.Win.C1FlexGrid), which no registry here serves. Written from
// the program's callers only; drawing and editing are handed on to the framework's DataGridView.
// This file: named cell styles. A style returns its own value of a property, else the value of the
// style it is based on (Add bases new styles on Normal); Normal's font is the grid's font.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
	public class CellStyleCollection
	{
		private readonly C1FlexGrid m_Grid;
		private readonly Dictionary<string, CellStyle> m_Styles = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);

		internal CellStyleCollection(C1FlexGrid grid)
		{
			m_Grid = grid;
			Normal = Add("Normal", null);
			Normal.BackColor = SystemColors.Window;
			Normal.ForeColor = SystemColors.WindowText;
			Fixed = Add("Fixed", Normal);
			Fixed.BackColor = SystemColors.Control;
			Fixed.ForeColor = SystemColors.ControlText;
			Highlight = Add("Highlight", Normal);
			Highlight.BackColor = SystemColors.Highlight;
			Highlight.ForeColor = SystemColors.HighlightText;
			Focus = Add("Focus", Normal);
			EmptyArea = Add("EmptyArea", Normal);
			EmptyArea.BackColor = SystemColors.AppWorkspace;
			Search = Add("Search", Highlight);
		}

		/// <summary>Style of the scrollable cells.</summary>
		public CellStyle Normal { get; }
		/// <summary>Style of the fixed rows and columns.</summary>
		public CellStyle Fixed { get; }
		/// <summary>Selected cells.</summary>
		public CellStyle Highlight { get; }
		/// <summary>The cursor cell; colours it does not set come from the cell's own style.</summary>
		public CellStyle Focus { get; }
		/// <summary>The area below and right of the cells.</summary>
		public CellStyle EmptyArea { get; }
		public CellStyle Search { get; }

		public CellStyle Add(string name)
		{
			return Add(name, Normal);
		}

		public CellStyle Add(string name, CellStyle basedOn)
		{
			CellStyle style = new CellStyle(m_Grid, name, basedOn);
			m_Styles[name] = style;
			return style;
		}

		/// <summary>
		/// The style of that name, case ignored ("NORMAL" is Normal); null if there is none.
		/// </summary>
		public CellStyle this[string name]
		{
			get
			{
				CellStyle style;
				return m_Styles.TryGetValue(name ?? string.Empty, out style) ? style : null;
			}
		}
	}

	public class CellStyle
	{
		private readonly C1FlexGrid m_Grid;
		private readonly CellStyle m_BasedOn;
		private Color? m_BackColor;
		private Color? m_ForeColor;
		private Font m_Font;
		private string m_Format;
		private TextAlignEnum? m_TextAlign;

		internal CellStyle(C1FlexGrid grid, string name, CellStyle basedOn)
		{
			m_Grid = grid;
			m_BasedOn = basedOn;
			Name = name;
			Border = new CellBorder(grid);
		}

		public string Name { get; }

		public CellBorder Border { get; }

		public Color BackColor
		{
			get { return m_BackColor ?? (m_BasedOn != null ? m_BasedOn.BackColor : SystemColors.Window); }
			set { m_BackColor = value; m_Grid.Repaint(); }
		}

		public Color ForeColor
		{
			get { return m_ForeColor ?? (m_BasedOn != null ? m_BasedOn.ForeColor : SystemColors.WindowText); }
			set { m_ForeColor = value; m_Grid.Repaint(); }
		}

		/// <summary>
		/// Never null: the inherited font, in the end the grid's.
		/// </summary>
		public Font Font
		{
			get { return m_Font ?? (m_BasedOn != null ? m_BasedOn.Font : m_Grid.Font); }
			set { m_Font = value; m_Grid.Repaint(); }
		}

		/// <summary>
		/// .NET format string for the cell values (an empty string formats nothing).
		/// </summary>
		public string Format
		{
			get { return m_Format ?? (m_BasedOn != null ? m_BasedOn.Format : null); }
			set { m_Format = value; m_Grid.Repaint(); }
		}

		public TextAlignEnum TextAlign
		{
			get { return Align ?? TextAlignEnum.LeftCenter; }
			set { m_TextAlign = value; m_Grid.Repaint(); }
		}

		/// <summary>Alignment set on this style or the ones it is based on; null = by value type.</summary>
		internal TextAlignEnum? Align
		{
			get { return m_TextAlign ?? (m_BasedOn != null ? m_BasedOn.Align : null); }
		}

		internal bool HasBackColor
		{
			get { return m_BackColor.HasValue; }
		}

		internal bool HasForeColor
		{
			get { return m_ForeColor.HasValue; }
		}
	}

	public class CellBorder
	{
		private readonly C1FlexGrid m_Grid;
		private BorderStyleEnum m_Style;
		private int m_Width;
		private Color m_Color = SystemColors.ControlDark;
		private BorderDirEnum m_Direction;

		internal CellBorder(C1FlexGrid grid)
		{
			m_Grid = grid;
		}

		/// <summary>Raised draws a 3D frame around the cell.</summary>
		public BorderStyleEnum Style
		{
			get { return m_Style; }
			set { m_Style = value; m_Grid.Repaint(); }
		}

		/// <summary>Width of the coloured lines drawn on the Direction sides; 0 draws none.</summary>
		public int Width
		{
			get { return m_Width; }
			set { m_Width = value; m_Grid.Repaint(); }
		}

		public Color Color
		{
			get { return m_Color; }
			set { m_Color = value; m_Grid.Repaint(); }
		}

		public BorderDirEnum Direction
		{
			get { return m_Direction; }
			set { m_Direction = value; m_Grid.Repaint(); }
		}
	}
}
