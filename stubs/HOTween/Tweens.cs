// Stand-in for HOTween's tweens and sequences: a sequence keeps its parameters; running them comes later.
using System;

namespace Holoville.HOTween
{
	public interface IHOTweenComponent
	{
	}

	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		public void Play()
		{
			throw new NotImplementedException("ABSTweenComponent.Play");
		}
	}

	public class Tweener : ABSTweenComponent
	{
	}

	public class Sequence : ABSTweenComponent
	{
		internal readonly SequenceParms m_Parms;

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms p_parms)
		{
			m_Parms = p_parms;
		}

		public float Append(IHOTweenComponent twMember)
		{
			throw new NotImplementedException("Sequence.Append");
		}

		public void Insert(float time, IHOTweenComponent twMember)
		{
			throw new NotImplementedException("Sequence.Insert");
		}
	}
}
