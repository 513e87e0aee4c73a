/*
 * Genetic-style operators on shadow trees that share one Random. Mutate flips the Visible flag of
 * one randomly picked table, table row or frame that has no invisible ancestor. Crossover
 * deep-copies both parents and then swaps one randomly picked subtree between the two copies, so
 * the originals are left untouched.
 */
using System;
using System.Collections;

namespace Sollanor.CallaDex
{
	public class HTMLElementShadowOperations
	{
		private static Random rand = new Random();

		public HTMLElementShadowOperations()
		{
		}

		public static void Mutate(HTMLElementShadow s)
		{
			ArrayList candidates = GetMutationCandidates(s);
			// A page without visible tables, rows or frames has nothing to mutate.
			if (candidates.Count == 0)
				return;
			HTMLElementShadow rndChild = (HTMLElementShadow) candidates[rand.Next(candidates.Count)];
			rndChild.Visible = !rndChild.Visible;
		}

		public static void Crossover(HTMLElementShadow s1, HTMLElementShadow s2, out HTMLElementShadow child1, out HTMLElementShadow child2)
		{
			child1 = new HTMLElementShadow(s1);
			child2 = new HTMLElementShadow(s2);

			ArrayList candidates1 = GetCrossoverCandidates(child1);
			ArrayList candidates2 = GetCrossoverCandidates(child2);

			// Candidate 0 is always the root, whose Parent is null, so the random index starts at
			// 1.
			int rnd1 = rand.Next(1, candidates1.Count); // Ignore first element
			int rnd2 = rand.Next(1, candidates2.Count);

			HTMLElementShadow c1 = (HTMLElementShadow) candidates1[rnd1];
			HTMLElementShadow c2 = (HTMLElementShadow) candidates2[rnd2];

			HTMLElementShadow p1 = c1.Parent;
			HTMLElementShadow p2 = c2.Parent;

			// Remove clears each node's Parent and Add sets the new one. A swapped subtree goes to
			// the end of its new parent's children, not into the old position.
			p1.Children.Remove(c1);
			p2.Children.Remove(c2);

			p1.Children.Add(c2);
			p2.Children.Add(c1);
		}

		private static ArrayList GetMutationCandidates(HTMLElementShadow s)
		{
			ArrayList candidates = new ArrayList();
			AddMutationCandidates(s, ref candidates);
			return candidates;
		}

		private static void AddMutationCandidates(HTMLElementShadow s, ref ArrayList candidates)
		{
			// Skips nodes with an invisible ancestor, but a node that is itself invisible can
			// still be picked, so Mutate can switch a node back on.
			if (s.Hidden)
			{
				return;
			}
			if (s.Element != null)
				if (s.Element is mshtml.IHTMLTable || s.Element is mshtml.IHTMLTableRow || s.Element is mshtml.IHTMLFrameElement)
					candidates.Add(s);
			foreach (HTMLElementShadow child in s.Children)
			{
				AddMutationCandidates(child, ref candidates);
			}
		}

		private static ArrayList GetCrossoverCandidates(HTMLElementShadow s)
		{
			ArrayList candidates = new ArrayList();
			AddCrossoverCandidates(s, ref candidates);
			return candidates;
		}

		private static void AddCrossoverCandidates(HTMLElementShadow s, ref ArrayList candidates)
		{
			// Stops at any invisible node, so neither that node nor anything below it can be
			// swapped.
			if (!s.Visible)
			{
				return;
			}
			candidates.Add(s);
			foreach (HTMLElementShadow child in s.Children)
			{
				AddCrossoverCandidates(child, ref candidates);
			}
		}
	}
}
