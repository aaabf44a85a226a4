/*
 * A window that reports two tables out of balance, listing each table's name and seated player
 * count in its text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace PokerLibrary
{
    /// <summary>
    /// Interaction logic for UnbalancedTableView.xaml
    /// </summary>
    public partial class UnbalancedTableView : Window
    {
        
          public UnbalancedTableView(Table LowTable, Table HighTable)
        {
            InitializeComponent();

            


            // The first line replaces any text set in the XAML; the later lines append, each
            // ending in a newline.
            textBox.Text = "UNBALANCED ALERT! " + Environment.NewLine;
            textBox.Text += "High Table: " + HighTable.TableName + " has " + HighTable.SeatedPlayerCount + " Players." + Environment.NewLine;
            textBox.Text += "Low Table: " + LowTable.TableName +" has "+ LowTable.SeatedPlayerCount+" Players." + Environment.NewLine;

        }
        }
    }
