// Stand-in for the boxed java.lang types of IKVM's Java class library, which NuGet does not serve.
namespace java.lang {
    public class Boolean {
        private readonly bool value;

        public Boolean(bool value) {
            this.value = value;
        }

        public bool booleanValue() {
            return value;
        }
    }

    public class Integer {
        private readonly int value;

        public Integer(int value) {
            this.value = value;
        }

        public int intValue() {
            return value;
        }
    }

    public class Double {
        private readonly double value;

        public Double(double value) {
            this.value = value;
        }

        public double doubleValue() {
            return value;
        }
    }
}
