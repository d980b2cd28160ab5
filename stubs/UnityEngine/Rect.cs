// Stand-in for Unity's UnityEngine.Rect: an axis-aligned 2D rectangle given by position and size.
namespace UnityEngine
{
	public struct Rect
	{
		private float m_X;
		private float m_Y;
		private float m_Width;
		private float m_Height;

		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		// Setting a min edge moves that edge only: the opposite (max) edge stays where it was.
		public float xMin { get { return m_X; } set { float oldMax = xMax; m_X = value; m_Width = oldMax - m_X; } }
		public float yMin { get { return m_Y; } set { float oldMax = yMax; m_Y = value; m_Height = oldMax - m_Y; } }
		public float xMax { get { return m_X + m_Width; } set { m_Width = value - m_X; } }
		public float yMax { get { return m_Y + m_Height; } set { m_Height = value - m_Y; } }
	}
}
