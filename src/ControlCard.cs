/*
 * Edits which cards belong to one employee using two working lists, the assigned cards and the
 * free cards. Nothing is applied until Set is called. SetEmployee must run first because it fills
 * both lists, and the buttons use them. Add moves a card chosen in FormCardFree from the free list
 * to the assigned list. Remove moves the selected card back. Set then frees any released card that
 * still has an owner and assigns every listed card not yet owned by this employee.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
namespace PelviRel
{
public class ControlCard:UserControl
{
public Employee mEmployee;
List<Card> mCards = new List<Card>();
List<Card> mCardsFree;
private ListBox listBox;
private Button buttonRemove;
private Button buttonAdd;
private IContainer components = null;

public ControlCard()
  {
  InitializeComponent();
  }

public void SetEmployee(Employee employee)
  {
  mEmployee = employee;
  mCards.AddRange(mEmployee.mCards);
  listBox.DataSource = mCards;
  listBox.DisplayMember = "VirtualNumber";
  listBox.SelectedItems.Clear();
  mCardsFree = Card.GetFree();
  }

void listBox_SelectedIndexChanged(object sender, EventArgs e)
  {
  buttonRemove.Enabled = listBox.SelectedItems.Count > 0;
  }

void buttonAdd_Click(object sender, EventArgs e)
  {
  if(mCardsFree.Count==0)
    MessageBox.Show(this,"Brak wolnej karty!","Karta",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
  else
    {
    FormCardFree form = new FormCardFree(mCardsFree);
    if(form.ShowDialog(this)==DialogResult.OK)
      {
      mCardsFree.Remove(form.mCard);
      mCards.Add(form.mCard);
      buttonRemove.Enabled = true;
      ((CurrencyManager)this.BindingContext[mCards]).Refresh();
      }
    }
  }

void buttonRemove_Click(object sender, EventArgs e)
  {
  if(MessageBox.Show(this,"Czy na pewno chcesz usunąć kartę?","Karta",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
    {
    // Moves the selected card back to the free pool, so Set will release it later.
    mCardsFree.Add((Card)listBox.SelectedItem);
    mCards.Remove((Card)listBox.SelectedItem);
    if(mCards.Count==0)
      buttonRemove.Enabled = false;
    ((CurrencyManager)this.BindingContext[mCards]).Refresh();
    }
  }

public void Set()
  {
  foreach(Card card in mCardsFree)
    if(card.mEmployee!=null)
      card.Free();
  foreach(Card card in mCards)
    if(card.mEmployee!=mEmployee)
      card.Set(mEmployee);
  }

protected override void Dispose(bool disposing)
  {
  if(disposing && components!=null)
    components.Dispose();
  base.Dispose(disposing);
  }

private void InitializeComponent()
  {
  listBox = new ListBox();
  buttonRemove = new Button();
  buttonAdd = new Button();
  SuspendLayout();
  // listBox
  listBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
  listBox.FormattingEnabled = true;
  listBox.HorizontalScrollbar = true;
  listBox.Location = new Point(0, 0);
  listBox.Name = "listBox";
  listBox.Size = new Size(154, 56);
  listBox.TabIndex = 12;
  listBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);
  // buttonRemove
  buttonRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
  buttonRemove.Enabled = false;
  buttonRemove.Location = new Point(160, 33);
  buttonRemove.Name = "buttonRemove";
  buttonRemove.Size = new Size(75, 23);
  buttonRemove.TabIndex = 14;
  buttonRemove.Text = "Zwolnij";
  buttonRemove.UseVisualStyleBackColor = true;
  buttonRemove.Click += new EventHandler(buttonRemove_Click);
  // buttonAdd
  buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
  buttonAdd.Location = new Point(160, 0);
  buttonAdd.Name = "buttonAdd";
  buttonAdd.Size = new Size(75, 23);
  buttonAdd.TabIndex = 13;
  buttonAdd.Text = "Przypisz";
  buttonAdd.UseVisualStyleBackColor = true;
  buttonAdd.Click += new EventHandler(buttonAdd_Click);
  // ControlCard
  AutoScaleDimensions = new SizeF(6F, 13F);
  AutoScaleMode = AutoScaleMode.Font;
  Controls.Add(listBox);
  Controls.Add(buttonRemove);
  Controls.Add(buttonAdd);
  Name = "ControlCard";
  Size = new Size(235, 56);
  ResumeLayout(false);
  }
}
}
