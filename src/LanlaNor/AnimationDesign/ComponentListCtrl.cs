/*
 * Builds a hidden panel that lists meshes in detail view, with columns for name, face count,
 * vertex count and vertex color, plus Rename, Unhide/Unfreeze and Toggle Material/VertexColor
 * buttons and a Create button that starts hidden. The constructor lays out the controls first,
 * then keeps the main form and parent, registers the panel with the form and passes all four
 * buttons together to CheckBoxTwin.Create. No click handlers are attached in this code.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
   public class ComponentListCtrl : System.Windows.Forms.UserControl
   {
      private AnimationDesignForm mainForm;
      /// <summary>
      /// Casts the main form's graphic window on every read, so it only works after the constructor
      /// has set mainForm.
      /// </summary>
      private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
      private ComponentModControl parent;
      public System.Windows.Forms.GroupBox gbxMain;
      public System.Windows.Forms.Button btnCreate;
      public System.Windows.Forms.Button btnRename;
     public System.Windows.Forms.ListView cmpListView;
      private System.Windows.Forms.ColumnHeader columnHeader1;
      private System.Windows.Forms.ColumnHeader columnHeader3;
      private System.Windows.Forms.ColumnHeader columnHeader4;
     public System.Windows.Forms.Button btnEnable;
      private System.Windows.Forms.ColumnHeader columnHeader5;
     public System.Windows.Forms.Button btnVertexColorMaterial;
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      public ComponentListCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
      {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();
        this.mainForm = mainForm;
        this.mainForm.SetShiftFocusControl(this);
        this.parent = parent;
        // Runs after InitializeComponent, because the buttons must already exist before they are
        // passed on.
        CheckBoxTwin.Create(btnCreate, btnEnable, btnRename,btnVertexColorMaterial);
        this.Visible = false;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
          this.gbxMain = new System.Windows.Forms.GroupBox();
          this.btnEnable = new System.Windows.Forms.Button();
          this.btnRename = new System.Windows.Forms.Button();
          this.btnCreate = new System.Windows.Forms.Button();
          this.cmpListView = new System.Windows.Forms.ListView();
          this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
          this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
          this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
          this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
          this.btnVertexColorMaterial = new System.Windows.Forms.Button();
          this.gbxMain.SuspendLayout();
          this.SuspendLayout();
          // 
          // gbxMain
          // 
          this.gbxMain.Controls.Add(this.btnVertexColorMaterial);
          this.gbxMain.Controls.Add(this.btnEnable);
          this.gbxMain.Controls.Add(this.btnRename);
          this.gbxMain.Controls.Add(this.btnCreate);
          this.gbxMain.Controls.Add(this.cmpListView);
          this.gbxMain.Location = new System.Drawing.Point(0, 0);
          this.gbxMain.Name = "gbxMain";
          this.gbxMain.Size = new System.Drawing.Size(192, 316);
          this.gbxMain.TabIndex = 158;
          this.gbxMain.TabStop = false;
          // 
          // btnEnable
          // 
          this.btnEnable.Location = new System.Drawing.Point(79, 270);
          this.btnEnable.Name = "btnEnable";
          this.btnEnable.Size = new System.Drawing.Size(105, 20);
          this.btnEnable.TabIndex = 4;
          this.btnEnable.Text = "Unhide/Unfreeze";
          // 
          // btnRename
          // 
          this.btnRename.Location = new System.Drawing.Point(8, 270);
          this.btnRename.Name = "btnRename";
          this.btnRename.Size = new System.Drawing.Size(65, 20);
          this.btnRename.TabIndex = 3;
          this.btnRename.Text = "Rename";
          // 
          // btnCreate
          // 
          this.btnCreate.Location = new System.Drawing.Point(115, 301);
          this.btnCreate.Name = "btnCreate";
          this.btnCreate.Size = new System.Drawing.Size(67, 20);
          this.btnCreate.TabIndex = 2;
          this.btnCreate.Text = "Create New Components";
          this.btnCreate.Visible = false;
          // 
          // cmpListView
          // 
          this.cmpListView.BackColor = System.Drawing.Color.Silver;
          this.cmpListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
          this.cmpListView.Dock = System.Windows.Forms.DockStyle.Top;
          this.cmpListView.FullRowSelect = true;
          this.cmpListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
          this.cmpListView.HideSelection = false;
          this.cmpListView.Location = new System.Drawing.Point(3, 16);
          this.cmpListView.Name = "cmpListView";
          this.cmpListView.Size = new System.Drawing.Size(186, 251);
          this.cmpListView.TabIndex = 0;
          this.cmpListView.UseCompatibleStateImageBehavior = false;
          this.cmpListView.View = System.Windows.Forms.View.Details;
          // 
          // columnHeader1
          // 
          this.columnHeader1.Text = "Mesh";
          this.columnHeader1.Width = 57;
          // 
          // columnHeader3
          // 
          this.columnHeader3.Text = "NumFaces";
          this.columnHeader3.Width = 65;
          // 
          // columnHeader4
          // 
          this.columnHeader4.Text = "NumVerts";
          this.columnHeader4.Width = 58;
          // 
          // columnHeader5
          // 
          this.columnHeader5.Text = "VertexColor";
          this.columnHeader5.Width = 68;
          // 
          // btnVertexColorMaterial
          // 
          this.btnVertexColorMaterial.Location = new System.Drawing.Point(8, 290);
          this.btnVertexColorMaterial.Name = "btnVertexColorMaterial";
          this.btnVertexColorMaterial.Size = new System.Drawing.Size(174, 20);
          this.btnVertexColorMaterial.TabIndex = 142;
          this.btnVertexColorMaterial.Text = "Toggle Material/VertexColor";
          // 
          // ComponentListCtrl
          // 
          this.Controls.Add(this.gbxMain);
          this.Name = "ComponentListCtrl";
          this.Size = new System.Drawing.Size(192, 316);
          this.gbxMain.ResumeLayout(false);
          this.ResumeLayout(false);

      }
   }
}
