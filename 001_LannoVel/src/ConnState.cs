namespace LannoVel {
    // структура хранящая конфигурацию последовательного порта
    public struct RF603Set {
        // идентификатор подключения, например: com1, 115200baud, адрес 1, Коммутатор RS485
        public string name;
        // имя порта
        public string port;
        // скорость обмена, бит в колекунду
        public int speed;
        // адрес в сети
        public int address;
        // какой интерфейс софт использует, можно написать RS232 или RS485, трансиверы RS232 и RS485 в датчике имеют различную скорость, используется для определения
        // того какой трансивер исопльзовать для конкретного станнстрого подключения.
        public string rs_;
    }

    // структура для статистики сигнала
    public struct RF603Stats {
        // min, max
        public float minY, maxY;

        // среднее значение по числу проб
        public float averageY;

        // растояния между пиками, среднее
        public float peakPeakDistance;

        // размах сигнала (пик-пик)
        public float peakPeak;
    }
}
