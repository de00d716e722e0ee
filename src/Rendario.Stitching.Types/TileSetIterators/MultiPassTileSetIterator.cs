/*
 * Runs one or more single-pass tile set iterators back to back as one traversal. When a pass
 * begins, its inner iterator is reset and moved to its first position, and when that iterator runs
 * out the next pass starts. After each move the inner iterator's row and column are copied into
 * this iterator, so callers only see CurrentRow and CurrentColumn. CurrentPass stays -1 until
 * MoveToFirstPosition starts pass 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rendario.Stitching.Types.TileSetIterators
{
    public class MultiPassTileSetIterator : TileSetIterator
    {
        /// <summary>
        /// Pass index before the first move; IsAtLastPass stays false while it holds.
        /// </summary>
        private const int InitialPass = -1;
        
        public int NumberOfPasses
        {
            get { return SinglePassIterators.Count; }
        }

        public int CurrentPass { get; private set; }
        public bool IsAtLastPass
        {
            get { return CurrentPass == NumberOfPasses - 1; }
        }

        public List<TileSetIterator> SinglePassIterators { get; private set; }
        private TileSetIterator CurrentSinglePassIterator { get; set; }

        public MultiPassTileSetIterator(TileCollection tileCollection, TileSetIterator singlePassIterator, int numberOfPasses) : base(tileCollection)
        {
            // At least one pass is needed because MoveToFirstPosition reads the first list entry.
            if (numberOfPasses < 1)
            {
                throw new ArgumentOutOfRangeException("numberOfPasses", "Number of Passes should be at least 1");
            }
            CurrentPass = InitialPass;
            SinglePassIterators = new List<TileSetIterator>();
            // Every pass holds the same iterator instance, so each pass resets and reruns one
            // object; three passes give three references to it.
            for (int i=0;i<numberOfPasses;i++)
            {
                // We do not intend deep copies at the moment.
                SinglePassIterators.Add(singlePassIterator);
            }
        }

        public MultiPassTileSetIterator(TileCollection tileCollection, params TileSetIterator[] singlePassIterators)
            : base(tileCollection)
        {
            if (singlePassIterators == null || singlePassIterators.Length == 0)
            {
                throw new ArgumentException("Need at least one single pass iterator");
            }
            CurrentPass = InitialPass;
            SinglePassIterators = new List<TileSetIterator>(singlePassIterators);
        }

        protected override void MoveToFirstPosition()
        {
            CurrentPass = 0;
            CurrentSinglePassIterator = SinglePassIterators[0];
            MoveToFirstOf(CurrentSinglePassIterator);
            replicateSinglePassIteratorPosition(CurrentSinglePassIterator);
        }

        protected override bool MoveToNextPosition()
        {
            bool movePossible = CurrentSinglePassIterator.MoveNext();
            // If the inner iterator is exhausted, the next pass starts; the position is copied
            // either way, so after the final false it stays where the last inner iterator stopped.
            if (movePossible == false)
            {
                movePossible = MoveToNextPass();
            }
            replicateSinglePassIteratorPosition(CurrentSinglePassIterator);
            return movePossible;
        }

        private bool MoveToNextPass()
        {
            // On the last pass this returns false and leaves CurrentPass unchanged.
            if (CurrentPass < (NumberOfPasses - 1))
            {
                CurrentPass++;
                CurrentSinglePassIterator = SinglePassIterators[CurrentPass];
                return MoveToFirstOf(CurrentSinglePassIterator);     
            }
            return false;
        }

        private bool MoveToFirstOf(TileSetIterator singlePassIterator)
        {
            // Resetting first lets a reused instance start over; the result says whether that
            // iterator has a first position.
            singlePassIterator.Reset();
            return singlePassIterator.MoveNext();
        }

        private void replicateSinglePassIteratorPosition(TileSetIterator singlePassIterator)
        {
            CurrentRow = singlePassIterator.CurrentRow;
            CurrentColumn = singlePassIterator.CurrentColumn;
        }

        protected override int GetTotalNumberOfIterations()
        {
            // For example, two passes of an iterator with 12 iterations give 24.
            return SinglePassIterators.Sum(iterator => iterator.TotalNumberOfIterations);
        }
    }
}
