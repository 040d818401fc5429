/*
 * Shows triangle and line-segment lists in a WinForms OpenGL control, using fixed-function OpenGL
 * and a camera that orbits a point near (0.5, 0.5, 0.5). OnHandleCreated makes the context current
 * and sets isLoaded. Paint, resize and Displaystyle changes act only while isLoaded is true, and
 * each calls MakeCurrent before any GL call. Render builds the modelview from the camera angles,
 * zoom and scale fields, and DrawScene then draws the shaded and/or wireframe passes chosen by
 * displaystyle. Left-drag rotates and right-drag zooms through RotateCamera, which only
 * invalidates the control. Callers replace Faces and Wireframe as whole lists.
 */
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    public partial class OpenGLDisplay : GLControl
    {
        /// <summary>
        /// True only after MakeCurrent has succeeded in OnHandleCreated. While false, every GL path
        /// in this class returns early.
        /// </summary>
        private bool isLoaded;
        private IContainer components = null;
        private List<OpenGLTriangle> faces = new List<OpenGLTriangle>();
        private List<OpenGLLine> wireframe = new List<OpenGLLine>();
        /// <summary>
        /// (-1, -1) means no mouse position has been seen yet, so the first move only records where
        /// the mouse is.
        /// </summary>
        private Point prevMouseLocation = new Point(-1, -1);
        /// <summary>
        /// Angles are in degrees and zoom is the orbit radius; Render converts all three into the
        /// eye position.
        /// </summary>
        private float cameraRotX = 45, cameraRotY = 45, cameraZoom = 4;
        private Color _backGround = Color.Black;
        /// <summary>
        /// scaleY and scaleZ move the look-at target along z and y. They are only written through
        /// the ScaleY setter.
        /// </summary>
        private float scaleY = 1f;
        private float scaleZ = 1f;
        public enum displaytype { shaded, wireframe, both, none };
        private displaytype displaystyle = displaytype.both;

        public OpenGLDisplay() => this.InitializeComponent();

        // ================================================
        //  One-time OpenGL initialisation
        // ================================================
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The designer creates the control too, so no GL context is made there.
            if (this.DesignMode) return;

            try
            {
                MakeCurrent();          // <-- makes this HDC the active GL context
                // Set after MakeCurrent, so a failed context leaves the flag false.
                isLoaded = true;

                // Byte channels 0–255 become floats 0–1; for example, R = 255 gives 1.0.
                GL.ClearColor(_backGround.R / 255f,
                              _backGround.G / 255f,
                              _backGround.B / 255f, 1);
                // With depth testing on, nearer triangles hide farther ones whatever order they
                // are drawn in.
                GL.Enable(EnableCap.DepthTest);

                SetupViewport();
            }
            catch
            {
                // Any startup failure leaves the control inert, and later paints draw nothing.
                isLoaded = false;
            }
        }

        // ================================================
        //  Paint only when GL is ready
        // ================================================
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!isLoaded) return;
            // Exceptions from GL or SwapBuffers are caught here, so they never reach the WinForms
            // message loop.
            try
            {
                MakeCurrent();
                Render();
            }
            catch { }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!isLoaded) return;
            try
            {
                MakeCurrent();
                SetupViewport();
            }
            catch { }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The first event only records a baseline, so the camera does not jump by the distance
            // from (-1, -1).
            if (prevMouseLocation.X == -1 && prevMouseLocation.Y == -1)
            {
                prevMouseLocation = e.Location;
                return;
            }
            // Deltas are previous minus current. Moving the mouse 10 px right gives dx = -10, so
            // cameraRotX grows by 5 degrees.
            if (e.Button == MouseButtons.Left)
                RotateCamera(prevMouseLocation.X - e.Location.X,
                             prevMouseLocation.Y - e.Location.Y, false);
            if (e.Button == MouseButtons.Right)
                RotateCamera(prevMouseLocation.X - e.Location.X,
                             prevMouseLocation.Y - e.Location.Y, true);
            // Updated on every move, even with no button held, so a drag measures from the last
            // seen position.
            prevMouseLocation = e.Location;
        }

        // ================================================
        //  Helper: Colour by byte
        // ================================================
        private static void Color3(Color c) => GL.Color3(c.R, c.G, c.B);

        // ================================================
        //  Projection
        // ================================================
        private void SetupViewport()
        {
            GL.Viewport(0, 0, this.Width, this.Height);
            // Math.Max prevents division by zero when the control is minimised to zero height. A
            // 334×208 control gives an aspect of about 1.61.
            float aspect = (float)this.Width / Math.Max(1, this.Height);
            // 45° vertical field of view. Anything nearer than 1 or farther than 64 units from the
            // eye is clipped.
            var proj = Matrix4.CreatePerspectiveFieldOfView(
                          MathHelper.DegreesToRadians(45), aspect, 1, 64);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref proj);
        }

        // ================================================
        //  Render loop
        // ================================================
        private void Render()
        {
            GL.ClearColor(_backGround.R / 255f, _backGround.G / 255f,
                          _backGround.B / 255f, 1);
            GL.Clear(ClearBufferMask.ColorBufferBit |
                     ClearBufferMask.DepthBufferBit);

            // camera orbit
            float cx = (float)Math.Cos(cameraRotX * Math.PI / 180f);
            // Spherical placement: sy ends up as zoom·cos(rotX)·sin(rotY) and gives x, cy as
            // zoom·cos(rotY) gives y, and sx as zoom·sin(rotX)·sin(rotY) gives z.
            float sx = (float)Math.Sin(cameraRotX * Math.PI / 180f);
            float cy = (float)Math.Cos(cameraRotY * Math.PI / 180f);
            float sy = cx * (float)Math.Sin(cameraRotY * Math.PI / 180f);
            sx *= (float)Math.Sin(cameraRotY * Math.PI / 180f);

            float px = sy * cameraZoom;
            cy *= cameraZoom;
            sx *= cameraZoom;

            // With rotX = rotY = 45 and zoom = 4 the offsets are (2, 2.83, 2), so the eye sits at
            // about (2.5, 3.33, 2.5). The scale fields move only the target, not the eye.
            Matrix4 mv = Matrix4.LookAt(
                            new Vector3(px + .5f, cy + .5f, sx + .5f),
                            new Vector3(.5f, .5f * scaleZ, .5f * scaleY),
                            Vector3.UnitY);

            // The modelview is reloaded on each frame, so nothing builds up between renders.
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref mv);


            // draw scene
            DrawScene(this.displaystyle);

            // flip
            SwapBuffers();
        }

        public displaytype Displaystyle
        {
            get => this.displaystyle;
            // Rendering here, rather than invalidating, makes the new style appear at once when
            // the context is ready.
            set
            {
                this.displaystyle = value;

                if (isLoaded)
                {
                    try
                    {
                        MakeCurrent();
                        Render();
                    }
                    catch { }
                }
            }
        }

        private void DrawScene(displaytype displaystyle)
        {
            // A null face list skips both passes, including the wireframe.
            if (faces is null) return;

            GL.LineWidth(1f);

            if (displaystyle == displaytype.shaded || displaystyle == displaytype.both)
            {
                GL.PolygonMode(MaterialFace.Front, PolygonMode.Fill);
                GL.Begin(PrimitiveType.Triangles);
                // The colour is set once per triangle before its three vertices, so each face is
                // flat-coloured.
                foreach (var tri in faces)
                {
                    Color3(tri.color);
                    GL.Vertex3(tri.vertex1.x, tri.vertex1.y, tri.vertex1.z);
                    GL.Vertex3(tri.vertex2.x, tri.vertex2.y, tri.vertex2.z);
                    GL.Vertex3(tri.vertex3.x, tri.vertex3.y, tri.vertex3.z);
                }
                GL.End();
            }

            if (displaystyle == displaytype.wireframe || displaystyle == displaytype.both)
            {
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);  // draw in wire frame
                GL.Begin(PrimitiveType.Lines);                     // for performance just use lines
                // The colour stored on each OpenGLLine is not read here.
                foreach (var line in wireframe)
                {
                    Color3(Color.Gray);                          // single color for better performance
                    GL.Vertex3(line.start.x, line.start.y, line.start.z);
                    GL.Vertex3(line.end.x, line.end.y, line.end.z);
                }
                GL.End();
            }
            DrawRaysAndSelection();
        }

        // ================================================
        //  Mouse orbit / zoom
        // ================================================
        private void RotateCamera(int dx, int dy, bool zooming)
        {
            // Half a degree per pixel. The angles are neither wrapped nor clamped.
            if (!zooming)
            {
                cameraRotX -= dx * .5f;
                cameraRotY += dy * .5f;
            }
            else
            {
                // Magnitude is the drag length and the sign comes from dx + dy. A drag with dx = 3
                // and dy = 4 adds 0.05; a drag with dx = 3 and dy = -3 leaves zoom unchanged.
                float zoom = (float)Math.Sqrt(dx * dx + dy * dy) * Math.Sign(dx + dy);
                cameraZoom += zoom * .01f;
                // The lower bound of 0.5 keeps the eye from reaching or passing through the
                // target.
                if (cameraZoom < .5f) cameraZoom = .5f;
            }
            // Only queues a repaint; the new camera appears on the next OnPaint.
            Invalidate();
        }

        /// <summary>
        /// Stores the caller's list reference without copying it and without redrawing.
        /// </summary>
        internal List<OpenGLTriangle> Faces
        {
            get => faces;
            set => faces = value;
        }

        internal List<OpenGLLine> Wireframe
        {
            get => wireframe;
            set => wireframe = value;
        }

        /// <summary>
        /// Setting any camera property does not repaint; the value is used on the next Render.
        /// </summary>
        public float CameraRotX // rotation about X axis of the view
        {
            get => cameraRotX;
            set => cameraRotX = value;
        }

        public float CameraRotY // rotation about Y axis of the view
        {
            get => cameraRotY;
            set => cameraRotY = value;
        }

        public float CameraZoom // distance of the camera from the model
        {
            get => cameraZoom;
            set => cameraZoom = value;
        }

        /// <summary>
        /// Write-only. A non-positive value becomes 1, and scaleZ is at least 1. For example, 0.5
        /// gives scaleY 0.5 and scaleZ 1, 2 gives both 2, and -3 gives both 1.
        /// </summary>
        public float ScaleY
        {
            set
            {
                scaleY = value > 0 ? value : 1;
                scaleZ = scaleY < 1 ? 1 : scaleY;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // OpenGLDisplay
            // 
            this.Name = "OpenGLDisplay";
            this.Size = new System.Drawing.Size(200, 200);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// One shaded face: three vertices and a colour, which defaults to white.
    /// </summary>
    internal class OpenGLTriangle
    {
        internal OpenGLPoint vertex1;
        internal OpenGLPoint vertex2;
        internal OpenGLPoint vertex3;
        internal Color color;

        internal OpenGLTriangle(OpenGLPoint _vertex1, OpenGLPoint _vertex2, OpenGLPoint _vertex3, Color _color)
        {
            vertex1 = _vertex1; vertex2 = _vertex2; vertex3 = _vertex3;
            color = _color;
        }

        internal OpenGLTriangle(OpenGLPoint _vertex1, OpenGLPoint _vertex2, OpenGLPoint _vertex3)
        {
            vertex1 = _vertex1; vertex2 = _vertex2; vertex3 = _vertex3;
            color = Color.White;
        }
    }

    /// <summary>
    /// Coordinates are doubles and go straight to the double overload of GL.Vertex3.
    /// </summary>
    internal class OpenGLPoint
    {
        internal double x, y, z;

        internal OpenGLPoint(double _x, double _y, double _z)

        {
            x = _x; y = _y; z = _z;
        }
    }

    /// <summary>
    /// One wireframe segment; when no colour is given it defaults to gray.
    /// </summary>
    internal class OpenGLLine
    {
        internal OpenGLPoint start;
        internal OpenGLPoint end;
        internal Color color;

        internal OpenGLLine(OpenGLPoint _start, OpenGLPoint _end, Color _color)
        {
            start = _start; end = _end; color = _color;
        }

        internal OpenGLLine(OpenGLPoint _start, OpenGLPoint _end)
        {
            start = _start; end = _end; color = Color.Gray;
        }
    }

}
