/*
 * btnFind_Click splits the query on spaces and scans only the top-level nodes of the main form's
 * tree and their direct children, not deeper levels. matches and lstResults grow in step, so a
 * list index maps to the same parent and child pair. lstResults_SelectedIndexChanged passes that
 * pair to foundAMatch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FableExplorer
{
    /// <summary>
    /// Finds the nodes of the main tree whose text holds every word searched for; choosing one
    /// selects it in the tree.
    /// </summary>
    public partial class Search : Form
    {
        // The parent and child index of each result; a child of -1 is a top-level node.
        private List<int[]> matches = new List<int[]>();

        public Search()
        {
            InitializeComponent();
        }

        private static bool holdsWords(string text, string[] words)
        {
            foreach (string word in words)
            {
                if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void addMatch(TreeNode node, int parent, int child, string[] words)
        {
            if (holdsWords(node.Text, words))
            {
                matches.Add(new int[] { parent, child });
                lstResults.Items.Add(node.Text);
            }
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            // An empty or all-space query leaves words empty, so holdsWords returns true for every
            // node and all nodes of the first two levels are listed.
            string[] words = txtSearch.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Both collections are cleared together so that list indexes keep matching entries in
            // matches.
            matches.Clear();
            lstResults.Items.Clear();
            TreeNodeCollection nodes = frmMain.MainInstance.tvContents.Nodes;
            for (int parent = 0; parent < nodes.Count; parent++)
            {
                addMatch(nodes[parent], parent, -1, words);
                for (int child = 0; child < nodes[parent].Nodes.Count; child++)
                {
                    addMatch(nodes[parent].Nodes[child], parent, child, words);
                }
            }
        }

        private void lstResults_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and indexing matches with it would
            // throw.
            if (lstResults.SelectedIndex >= 0)
            {
                int[] match = matches[lstResults.SelectedIndex];
                frmMain.MainInstance.foundAMatch(match[0], match[1]);
            }
        }
    }
}
